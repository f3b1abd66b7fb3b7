using System;
using UnityEngine;


namespace ElbeRix.Unity
{
    /// <summary>
    /// Base of a screen's controller component. On start the screen is prepared with OnInit, and
    /// once it reports success OnDispStart shows it. Dispose removes the screen.
    /// </summary>
    public abstract class MCScreenController : MonoBehaviour
    {
        public abstract void OnInit(Action<bool> didEnd);

        public abstract void OnDispStart();

        public virtual void Dispose()
        {
            Destroy(gameObject);
        }

        private void Start()
        {
            OnInit((bool isSuccess) =>
            {
                if (isSuccess)
                {
                    OnDispStart();
                }
            });
        }
    }
}
