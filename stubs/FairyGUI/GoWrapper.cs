// Stand-in for FairyGUI's GoWrapper: a display node that carries an engine GameObject (model, effect) into the UI.
using UnityEngine;

namespace FairyGUI
{
    public class GoWrapper : DisplayObject
    {
        private GameObject _wrapTarget;

        public GoWrapper()
        {
        }

        public GoWrapper(GameObject go)
        {
            SetWrapTarget(go, false);
        }

        public GameObject wrapTarget
        {
            get { return _wrapTarget; }
            set { SetWrapTarget(value, false); }
        }

        public void SetWrapTarget(GameObject target, bool cloneMaterial = false)
        {
            _wrapTarget = target;
        }

        public override void Dispose()
        {
            _wrapTarget = null;
            base.Dispose();
        }
    }
}
