using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Belnolio.Panels
{
    /// <summary>
    /// Base of every panel. Open and Close show and hide it and call the panel's own OnInit (on the
    /// first open only), OnOpen, OnOpenEnd, OnClose and OnCloseEnd by name. PanelUpdate runs every
    /// frame while the panel is open.
    /// </summary>
    public class WooPanel : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private bool isInitialized;

        public void Open()
        {
            gameObject.SetActive(true);
            if (!isInitialized)
            {
                isInitialized = true;
                Call("OnInit");
            }
            Call("OnOpen");
            Call("OnOpenEnd");
        }

        public void Close()
        {
            Call("OnClose");
            gameObject.SetActive(false);
            Call("OnCloseEnd");
        }

        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        private void Update()
        {
            Call("PanelUpdate");
        }

        private void Call(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            method?.Invoke(this, null);
        }
    }
}
