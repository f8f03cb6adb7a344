/*
 * Holds cameras assigned in the inspector and requires a CameraController on the same object. The
 * static getters read the same-named fields of whatever Cam returns, where Cam comes from the
 * static import of Dranorel.Apps. A getter therefore returns values from the object Cam refers to,
 * not necessarily from this instance.
 */
using Dranorel;
using static Dranorel.Apps;
using UnityEngine;

[RequireComponent(typeof(CameraController))]
// Camera collection component. Used to return all the cameras instantiated at the Portal.
public class CameraCollection : MonoBehaviour {
	#region external components
		public Camera main;
		public Camera background;
		public Camera ui;
		public Camera diagnose;
		public Camera scrollview;
		public CameraController controller;
	#endregion
	#region  getters&setters
        public static Camera Main{get { return Cam.main;}}
        public static Camera Background { get { return Cam.background; } }
        public static Camera Ui { get { return Cam.ui; } }
        public static Camera Diagnose { get { return Cam.diagnose; } }
        public static Camera Scrollview { get { return Cam.scrollview; } }
	#endregion
}
