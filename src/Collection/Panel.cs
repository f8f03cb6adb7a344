using UnityEngine;
using Dranorel;

// Panel collection component. Used to return all the panels instantiated at the Portal.
namespace Collection{
    /// <summary>
    /// These are inspector-assigned panel references with no behaviour of their own.
    /// </summary>
    public class Panel : DranorelBehaviour
    {
        #region getters&setters

        public UIPanel UITopLeft;
        public UIPanel UITopRight;
        public UIPanel UICenterLeft;
        public UIPanel UICenterRight;
        public UIPanel UICenter;
        public UIPanel UIBottomCenter;
        public UIPanel UITopCenter;
        public UIPanel ScrollView;
        public UIPanel Main;
        public UIPanel Background;

        #endregion
    }
}
