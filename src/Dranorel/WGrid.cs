/*
 * Places GameObjects as children of one container at integer cell coordinates, keeps them in a
 * dictionary keyed by cell, and converts between cells, local offsets and world positions. A
 * cell's local offset is its index times (Grid + Offset), times Cell, times Ratio. World lookups
 * reuse the same step, with Ratio only in GridAtGlobalPosition. AddToGrid and CloneToGrid attach
 * and place objects. PushGameObject fills cells in sequence from two counters, which
 * PopGameObject, ResetPushStack and Flush rewind. The dictionary and the existence lists are
 * created lazily by GridSize, so ObjectAtGrid and the existence checks expect GridSize or an add
 * to have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Dranorel {
	/// <summary>
	/// WGrid
	/// A viewing panel that holds a reference to a grid container.
	/// This grid system is used for plotting multiple objects on grid coordinates.
	/// </summary>
	public class WGrid {
		private GameObject _gridObject;
		/// <summary>
		/// Multiplier applied last in PivotForGrid and in GridAtGlobalPosition, but not in
		/// PositionFromStart or GridAtPosition.
		/// </summary>
		public float Ratio = 46;
		public Vector2 Cell = new Vector2(1,1);
		/// <summary>
		/// Per-index step of a cell before Cell and Ratio; with the defaults, cell (1,0) lies
		/// 9*1*46 = 414 units along local x.
		/// </summary>
		public Vector2 Grid = new Vector2(9,21);
		public Vector2 Offset = Vector2.zero;
		/// <summary>
		/// RowLength and ColLength bound the push sequence and size the dictionary; ColLength is
		/// the wrap width for horizontal pushes, RowLength for vertical ones.
		/// </summary>
		public int RowLength;
		public int ColLength;
		private Dictionary<Vector2, GameObject> _gridSystem;
		/// <summary>
		/// Cell coordinates of each add, truncated to int; entries are only appended, so a value
		/// can repeat, and only Flush or GridSize reset them.
		/// </summary>
		private List<int> _xExistances;
		private List<int> _yExistances;
		/// <summary>
		/// Next cell for PushGameObject, kept non-negative; the row is negated only when the cell
		/// key is built.
		/// </summary>
		private int _currentPushX = 0;
		private int _currentPushY = 0;
		public PushPivot Pivot = PushPivot.BottomLeft;
		public PushDirection Arrangement = PushDirection.HorizontalToVertical;
		/// <summary>
		/// Cached for the Scale getter; it starts at zero rather than being read from the
		/// container's transform.
		/// </summary>
		private Vector3 _scale = Vector3.zero;
		/// <summary>
		/// Counters as they were before the latest push; PopGameObject compares against it to undo
		/// that one push.
		/// </summary>
		private Vector2 _lastPushedStack;
		/// <summary>
		/// ContainerName of the GameObject
		/// </summary>
		/// <value>The name of the container.</value>
		public string ContainerName {
			get {
				return _gridObject != null ? _gridObject.name : string.Empty;
			}
			set {
				if (_gridObject != null)
					_gridObject.name = value;
			}
		}
		public void SetContainer(GameObject go) {
			_gridObject = go;
		}

		/// <summary>
		/// Attached the specified GridHolder.
		/// If null, a new grid holder will be created, use value for unity project transform child.
		/// </summary>
		/// <value>Attaches the specified reference GameObject.</value>
		public GameObject Attached {
			get {
				// Lazily creates a root-level container, so the getter never returns null.
				if (_gridObject == null) {
					_gridObject = new GameObject (); _gridObject.name = "GridContainer";
				}
				return _gridObject;
			}
			set {
                if (_gridObject == null)
                {
                    _gridObject = new GameObject(); _gridObject.name = "GridContainer";
                }
                // Parents the container under value with an identity local transform and value's
                // layer, so grid content follows value's placement.
                Transform self = _gridObject.transform;
                self.parent = value.transform;
                self.localPosition = Vector3.zero;
                self.localRotation = Quaternion.identity;
                self.localScale = Vector3.one;
                _gridObject.layer = value.layer;
			}
		}

        /// <summary>
        /// Same transform reset as the Attached setter, applied to a child of the container;
        /// _gridObject must already exist.
        /// </summary>
        private GameObject _attachObject(GameObject child) {
            Transform self = child.transform;
            self.parent = _gridObject.transform;
            self.localPosition = Vector3.zero;
            self.localRotation = Quaternion.identity;
            self.localScale = Vector3.one;
            child.layer = _gridObject.layer;
            return child;
        }
		/// <summary>
		/// World position where the grid starts.
		/// </summary>
		/// <value>The start.</value>
		public Vector3 WorldStart {
			get {
				if (_gridObject == null) return Vector3.zero;
				return _gridObject.transform.position;
			}
		}

		/// <summary>
		/// Local position where the grid starts, in respect to the grid container.
		/// </summary>
		/// <value>The local start.</value>
		public Vector3 LocalStart {
			get {
				if (_gridObject == null) Debug.LogError("No Grid Holder Found!!");
				return _gridObject.transform.localPosition;
			}
			set {
				if (_gridObject == null) Debug.LogError("No Grid Holder Found!!");
				_gridObject.transform.localPosition = value;
			}
		}
		public Vector3 Scale {
			get {return _scale;}
			set {
				// Writes to the container transform, so a container must already be set.
				_gridObject.transform.localScale = value;
				_scale = value;
			}
		}
		public Dictionary<Vector2, GameObject> Content {
			get {return _gridSystem;}
		}
		/// <summary>
		/// Rebuilds the dictionary and existence lists with the given capacity, dropping references
		/// to held objects without destroying them.
		/// </summary>
		public void GridSize(int size) {
			_gridSystem = new Dictionary<Vector2, GameObject>(size);
			_xExistances = new List<int> (size);
			_yExistances = new List<int> (size);

		}
		public void GridSize() {
			 int size = 0;
			// Capacity is rows times columns, or their sum when either is zero: 3 and 4 give 12, 0
			// and 5 give 5, and both zero use the default capacity.
			if (RowLength == 0 || ColLength == 0) {
				size = ColLength+RowLength;
			} else {
				size = ColLength*RowLength;
			}
			if (size != 0) {
				_gridSystem = new Dictionary<Vector2, GameObject>(size);
			} else {
				_gridSystem = new Dictionary<Vector2, GameObject>();
			}
			_xExistances = new List<int> ();
			_yExistances = new List<int> ();
		}


		public Vector2 GridFromStart (float xx, float yy) {
			// Scales indices by the per-cell step, e.g. (2,1) with Grid (9,21) and zero Offset
			// gives (18,21), and logs the values as a warning on every call.
			float x = xx * (Grid.x + Offset.x);
			float y = yy * (Grid.y + Offset.y);
			Debug.LogWarning(x+":"+y+"  "+xx+" "+yy+" "+(Grid.x + Offset.x)+"  "+(Grid.y + Offset.y));
			return new Vector2(x, y);
		}
		public Vector2 GridFromStart (Vector2 grid) {
			float x = grid.x * (Grid.x + Offset.x);
			float y = grid.y * (Grid.y + Offset.y);
			return new Vector2(x, y);
		}
		public bool ContainsKey(Vector2 key) {
			return _gridSystem != null ? _gridSystem.ContainsKey(key) : false;
		}
		public GameObject CloneToGrid (float gridX, float gridY, GameObject obj) {
			return CloneToGrid (new Vector2(gridX, gridY), obj);
		}
		public GameObject CloneToGrid (Vector2 grid, GameObject obj) {
			// An occupied cell returns its current object unchanged, so no clone is made and Add
			// never sees a duplicate key from here.
			if (ContainsKey(grid)) return _gridSystem[grid];
			return AddToGrid(grid, GameObject.Instantiate(obj) as GameObject);
		}
		public GameObject AddToGrid (float gridX, float gridY, GameObject obj) {
			return AddToGrid (new Vector2(gridX, gridY), obj);
		}

		public GameObject AddToGrid (Vector2 grid, GameObject obj) {
			if (obj == null) Debug.LogWarning("Empty Object for grid "+grid.ToString());
			// The first add creates storage sized from RowLength and ColLength.
			if (_gridSystem == null) GridSize();
			obj = _attachObject(obj);
			// Placement always uses BottomLeft regardless of Pivot; with the defaults, cell (2,1)
			// lands at local (18*46, 21*46) = (828, 966).
			Vector2 pivot = PivotForGrid(grid, PushPivot.BottomLeft);
			// After attachment the local position is zero, so position.z equals the container's
			// world z, which is reused as the local z.
			obj.transform.localPosition = new Vector3(pivot.x, pivot.y, obj.transform.position.z);
			// Dictionary.Add throws on an occupied cell; CloneToGrid checks first, but direct
			// callers must avoid occupied cells themselves.
			_gridSystem.Add (grid, obj);			
			obj.name = grid.ToString();
			_xExistances.Add((int)grid.x);
			_yExistances.Add((int)grid.y);
			return obj;
        }

        public enum PushPivot { BottomLeft=0, TopLeft=1, TopRight=2 };
        public enum PushDirection { HorizontalToVertical = 0, VerticalToHoriztal = 1};
        
        public Vector2 PivotForGrid (Vector2 grid, PushPivot pivot= PushPivot.BottomLeft) {
			Vector2 v = GridFromStart(grid);
			float x = v.x * Cell.x;
			float y = v.y * Cell.y;
            x = x * Ratio;
            y = y * Ratio;
			return new Vector2(x, y);
		}

		/// <summary>
		/// Destroys every held object, empties storage and rewinds the push counters; unlike
		/// DestroyOnClear it keeps the same dictionary and list instances.
		/// </summary>
		public void Flush () {
			_xExistances.Clear();
			_yExistances.Clear();
			_currentPushX = 0;
			_currentPushY = 0;
			if (_gridSystem != null){
				foreach (var item in _gridSystem) {
					GameObject go = item.Value;
					GameObject.DestroyObject(go);
				}
				_gridSystem.Clear();
			}
		}
		public GameObject ObjectAtGrid(float X, float Y) {
			return ObjectAtGrid(new Vector2(X,Y));
		}
		public GameObject ObjectAtGrid(Vector2 grid) {
			// Returns null for an empty cell.
			return _gridSystem.ContainsKey(grid) ? _gridSystem[grid] : null;
		}
		public GameObject ObjectAtPosition(float x, float y, float z){
			return ObjectAtGrid(GridAtPosition(x,y,z));
		}
		public GameObject ObjectAtPosition(Vector3 position){
			return ObjectAtGrid(GridAtPosition(position));
		}
		public Vector2 GridAtPosition(float x, float y, float z) {
			return GridAtPosition(new Vector3(x,y,z));
		}
		public Vector2 GridAtGlobalPosition(Vector3 position) {
			Vector2 grid = Vector2.zero;
			// Inverse of the Ratio-scaled offset, truncated toward zero on both axes: with
			// defaults and a start at 0, x = 900 gives 900/414 = 2.17, column 2.
			grid.x = (int)Math.Truncate((double)((position.x - WorldStart.x) / (Cell.x*Ratio * (Grid.x + Offset.x))));
			grid.y = (int)Math.Truncate((double)((position.y - WorldStart.y) / (Cell.y*Ratio * (Grid.y + Offset.y))));
			return grid;
		}
		public Vector2 GridAtPosition(Vector3 position) {
			Vector2 grid = Vector2.zero;
			grid.x = (int)Math.Truncate((double)((position.x - WorldStart.x) / (Cell.x * (Grid.x + Offset.x))));
			// No Ratio here; x truncates while y rounds to nearest, so with a step of 21, y = 30
			// gives 1.43 and row 1, while y = 32 gives 1.52 and row 2.
			grid.y = (int)Mathf.Round((position.y - WorldStart.y) / (Cell.y * (Grid.y + Offset.y)));
			return grid;
		}
		public bool ExistsAtGridY(int y) {
			return _yExistances.Contains(y);
		}
		public bool ExistsAtGridX(int x) {
			return _xExistances.Contains(x);
		}
		public int Count {
			get {
				return _gridSystem!= null ? _gridSystem.Count : 0;
			}
			set {
				// Only allocates when no storage exists yet, treating the value as a capacity; it
				// never resizes or trims.
				if (_gridSystem != null) return;
				GridSize(value);
			}
		}
		public void DisableObject(Vector2 grid) {
			ObjectAtGrid(grid).SetActive(false);	
		}
		public void DestroyOnClear() {
			if (_gridSystem != null) {
				foreach (var item in _gridSystem) {
					GameObject.Destroy(item.Value);
				}
				_gridSystem.Clear();
			}
			// After destroying held objects, GridSize replaces the dictionary and existence lists;
			// the push counters are left as they were.
			GridSize();
		}
		public void Clear() {
			// Forgets all cells without destroying their objects, and leaves the existence lists
			// and push counters intact.
			_gridSystem.Clear();
		}
		public void DisableAll () {
			if (_gridSystem != null) {
				// Entries whose objects compare equal to null, as destroyed Unity objects do, are
				// collected and removed after the loop, because a dictionary cannot change while
				// being enumerated.
				List<Vector2> removed = new List<Vector2>();
				foreach (var item in _gridSystem) {
					GameObject go = item.Value;
					if (go == null) removed.Add(item.Key);
					else {
						go.SetActive(false);
					}
				}
				foreach (Vector2 key in removed) _gridSystem.Remove(key);
			}
		}
		public void EnableAll () {
			foreach (var item in _gridSystem) {
				GameObject go = item.Value;
				go.SetActive(true);
			}
		}

		/// <summary>
		/// Pushs the grid
		/// </summary>
		/// <returns>The <see cref="UnityEngine.GameObject"/>.</returns>
		/// <param name="go">Go.</param>
		public GameObject PushGameObject(GameObject go) {
			// With ColLength 3 and horizontal filling, pushes go to (0,0), (1,0), (2,0), then
			// (0,1); with any pivot other than BottomLeft, TopRight included, the row is negated,
			// giving (0,-1).
			int x = 0, y = 0;
			_lastPushedStack = new Vector2(_currentPushX, _currentPushY);
			if (Arrangement == PushDirection.HorizontalToVertical) {
				if (Pivot == PushPivot.BottomLeft) {
					x = _currentPushX;
					y = _currentPushY;
				} else {
					x = _currentPushX;
					y = 0-_currentPushY;
				}
				// Counters advance before the bounds check, so a throw leaves them past the limit;
				// the check tests the row just filled, so RowLength 2 allows rows 0 and 1.
				if (_currentPushX == ColLength-1) { _currentPushX = 0; _currentPushY ++; }
				else _currentPushX ++;
				if (_lastPushedStack.y >= RowLength) throw new UnassignedReferenceException("Exceding Maximum Allowable Grid Stack");
			} else if (Arrangement == PushDirection.VerticalToHoriztal) {
				if (Pivot == PushPivot.BottomLeft) {
					x = _currentPushX;
					y = _currentPushY;
				} else {
					x = _currentPushX;
					y = 0-_currentPushY;
				}
				// Vertical filling mirrors this: the row counter wraps at RowLength and the column
				// counter is checked against ColLength.
				if (_currentPushY == RowLength-1) { _currentPushY = 0; _currentPushX ++; }
				else _currentPushY ++;
				if (_lastPushedStack.x >= ColLength) throw new UnassignedReferenceException("Exceding Maximum Allowable Grid Stack");
			}
			Vector2 p = new Vector2(x, y);
			// Goes through CloneToGrid, so each push instantiates a copy, or returns the object
			// already at that cell.
			return CloneToGrid(p, go);
		}
		public void ResetPushStack() {
			// Objects stay in the dictionary but deactivated, so later pushes onto the same cells
			// get those existing objects back from CloneToGrid.
			DisableAll();
			_currentPushX = 0;
			_currentPushY = 0;
		}

		public GameObject GetStackObject(int stack=0) {
			int rex, rey, x, y;
			int divider = 0;
			if (Arrangement == PushDirection.HorizontalToVertical) {
				// Converts a zero-based push index to its cell: with ColLength 3, index 4 gives
				// column 1 and row 1, so (1,1), or (1,-1) when Pivot is not BottomLeft.
				x = stack % ColLength;
				if (stack != 0) {
					divider = stack/ColLength;
				}
				y = Mathf.RoundToInt(divider);
				if (Pivot == PushPivot.BottomLeft) {
					rex = x;
					rey = y;
				} else {
					rex = x;
					rey = 0-y;
				}
			} else {
				// Here x holds the row and y the column: with RowLength 2, index 5 gives row 1 and
				// column 2, so the key is (2,1).
				x = stack % RowLength;
				if (stack != 0) {
					divider = stack/RowLength;
				}
				y = Mathf.RoundToInt(divider);
				if (Pivot == PushPivot.BottomLeft) {
					rey = x;
					rex = y;
				} else {
					rey = 0-x;
					rex = y;
				}
			}
			Debug.Log("Requesting Stack ["+rex+","+rey+"]");
			return ObjectAtGrid(rex, rey);
		}

		/// <summary>
		/// Pops the last push within the same stack.
		/// </summary>
		/// <returns>The <see cref="UnityEngine.GameObject"/>.</returns>
		public GameObject PopGameObject() {
			// Acts only when the counters have moved since the last push, so one push can be
			// undone once; a second call, or a call before any push, returns null.
			if (_currentPushY != _lastPushedStack.y || _currentPushX != _lastPushedStack.x) {
				// Applies the same row negation as PushGameObject so the key matches the cell it
				// filled.
				Vector2 stack = Pivot == PushPivot.BottomLeft ? _lastPushedStack : new Vector2(_lastPushedStack.x, 0-_lastPushedStack.y);
				GameObject go = ObjectAtGrid(stack);
				if (go != null) {
					// Removes only the dictionary entry; the object is neither destroyed nor taken
					// out of the existence lists, and is handed to the caller.
					_gridSystem.Remove(stack);
					_currentPushX = (int)_lastPushedStack.x;
					_currentPushY = (int)_lastPushedStack.y;
					return go;
				}
			}
			return null;
		}

		/// <summary>
		/// Positions from start.
		/// Using the world position of the grid holder to calculate the starting point.
		/// It doesn't take in consideration of the rotation.
		/// </summary>
		/// <returns>The from start.</returns>
		/// <param name="grix">Grix.</param>
		public Vector2 PositionFromStart(Vector2 grix) {
			// World position without Ratio or container rotation: with a start of (10,0) and
			// default Cell and Grid, cell (1,1) gives (19,21).
			Vector2 ret = GridFromStart(grix);
			ret.x = WorldStart.x + ret.x*Cell.x;
			ret.y = WorldStart.y + ret.y*Cell.y;
			return ret;
		}
		/// <summary>
		/// Positions from start.
		/// Using the world position of the grid holder to calculate the starting point.
		/// It doesn't take in consideration of the rotation.
		/// </summary>
		/// <returns>The from start.</returns>
		/// <param name="grix">Grix.</param>
		/// <param name="griy">Griy.</param>
		public Vector2 PositionFromStart(float grix, float griy) {
			Vector2 grid = GridFromStart(new Vector2(grix, griy));			
			grid.x = WorldStart.x + grid.x*Cell.x;
			grid.y = WorldStart.y + grid.y*Cell.y;
			return grid;
		}
	}
}
