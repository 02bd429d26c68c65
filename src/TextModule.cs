/*
 * Aligns selected objects in the active Tekla Structures drawing. It works either on whole views
 * or on texts, marks and symbols, lining them up along an edge or center line, or in an evenly
 * spaced row or column, and it rebuilds straight dimension sets at stacked offsets. Run checks
 * permission, may ask for a pick point and a spacing, then hands off to AlignAllObjectsByPoint.
 * That method collects the objects of the listed types, decides between views and texts, sorts
 * them by position and passes the sorted list to AlignmentStart. The first object in sorted order
 * becomes the reference: a null _InsertionPoint marks that none exists yet, and _AlignPointRef
 * carries the running reference from object to object. Each object is written with Modify, and one
 * CommitChanges ends the pass.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Security.Permissions;
using System.Windows.Forms;

using System.IO;  							//not strictly necessary, require for SBL change
using Tekla.Structures.Geometry3d; 			//needed for Point and Vector
using Tekla.Structures.Model;
using cs_net_lib;
using Tekla.Structures.Datatype;
using Tekla.Structures;
using Tekla.Structures.Drawing;
using Tekla.Structures.Drawing.UI;
using Tekla.Structures.Drawing.Tools;
using DrawingObject = Tekla.Structures.Drawing.DrawingObject;
using Point = Tekla.Structures.Geometry3d.Point;


namespace Tekla.Structures.Drawing
{
	/// <summary>
	/// Summary description for TextModule.
	/// </summary>
	public class TextModule
	{
		#region Registry Setting Keys
		public const string CS_XSDIR = "XS_DIR";
        public const string CS_XS_IMPERIAL_INPUT = "XS_IMPERIAL_INPUT";
        public const string CS_AIL_MESSAGE_FILE = "CS_Node_Alignment_(DR043).ail";
        /// <summary>
        /// Spacing passed for every alignment that does not ask the user, and the starting value
        /// before the spacing dialog returns.
        /// </summary>
        public const double CD_SPACING_DEF = 0.0;
		#endregion

		#region Global variables
		/// <summary>
		/// True aligns the current selection; false takes every object of the types in
		/// _ObjectsTypeList. The constructor sets it to true.
		/// </summary>
		protected bool _DrawingSelectedParts;
		/// <summary>
		/// Set by GetTeklaDrawingConnection, and true only after an active drawing was found.
		/// </summary>
		protected bool _DrawingConnection; // False = Not Connection of Drawing Handlist
		/// <summary>
		/// Copied from the BasedOnPickPoint argument; when true the first object is moved onto the
		/// picked point instead of staying where it is as the reference.
		/// </summary>
		protected bool _AlignWithPickPoint;

		/// <summary>
		/// Null means no reference object has been handled yet in the current pass; the first
		/// matched object sets it, and every later object is then moved relative to _AlignPointRef.
		/// </summary>
		protected Tekla.Structures.Geometry3d.Point _InsertionPoint; // Existing InsertionPoint of the First Part upper_left X,Y-coordinates
		protected Tekla.Structures.Geometry3d.Point _FirstPoint = new Tekla.Structures.Geometry3d.Point();
		
		/// <summary>
		/// Running reference point, set from the first object or the pick point. For row and column
		/// alignment it is advanced to the edge of each object just placed; in the text path it is
		/// kept in sheet coordinates between objects.
		/// </summary>
		protected Tekla.Structures.Geometry3d.Point _AlignPointRef = new Tekla.Structures.Geometry3d.Point();
		protected Tekla.Structures.Geometry3d.Point _CurrentOriginPoint = new Tekla.Structures.Geometry3d.Point();
		/// <summary>
		/// Picked point converted from the picked view into sheet coordinates, used as the
		/// reference in pick-point mode.
		/// </summary>
		protected Tekla.Structures.Geometry3d.Point _PickerSheetPoint = new Tekla.Structures.Geometry3d.Point();

		/// <summary>
		/// Height and width of the first view, read by the Center, Right and Middle view formulas;
		/// set only when the reference comes from that view's own box rather than a pick point.
		/// </summary>
		protected double _Height;
		protected double _Width;
		/// <summary>
		/// Scratch offset between an object's insertion point and the relevant edge of its box,
		/// reused by each alignment case.
		/// </summary>
		protected double _CurWidth;
		protected View _PickerPointView;

		protected Drawing _ActiveDrawing;
		protected DrawingHandler _DrawHandler;
		protected Tekla.Structures.Model.Model _TSModel;

		protected ArrayList _DrawingElementList;
		protected ContainerView _DrawingSheet;
		protected ViewBase _DrawingSheetViewBase;

        private bool	_TopMost = false;
        private bool _UseUSImperialUnits = false;
		private IWin32Window _TeklaStructuresMainWindow;
        private cs_net_lib.CSLocalization localization;
        /// <summary>
        /// Exact runtime types collected for alignment; CopyDrawingObjectsFromView compares with
        /// ==, so a subtype not listed here is dropped.
        /// </summary>
        private Type[] _ObjectsTypeList;
        /// <summary>
        /// Last view passed to AlignAllObjectsByPoint; ActuallViewScale reads its scale, and
        /// rebuilt dimension sets are created in it.
        /// </summary>
        private View currentView;
        /// <summary>
        /// True when SBLInputHandler created the settings file rather than overwriting an existing
        /// one; tells SBLHousekeeping whether to delete the file or restore the backup.
        /// </summary>
        private bool _SBLFileCreated;
        private CS_Node_Alignment_DR043.RunExecutionMethodType _RunType;

        /// <summary>
        /// Spacings last used, copied from Program at the start of Run; SetLastAlignValue writes
        /// new values back to Program, not to these fields.
        /// </summary>
        public double lastHorizontalAlignValue;
        public double lastVerticalAlignValue;

        protected System.Drawing.Icon _TeklaIcon;

		#endregion

		#region Properties
        /// <summary>
        /// Passed on to the spacing dialog and the view-or-text dialog.
        /// </summary>
        public bool   TopMost
        {
            get { return _TopMost; }
            set { _TopMost = value; }
        }
        /// <summary>
        /// Set to true by SetUSImperialSetting when the advanced option matches; nothing in this
        /// class resets it to false.
        /// </summary>
        public bool UseUSImperialUnitsInInput
        {
            get { return _UseUSImperialUnits; }
            set { _UseUSImperialUnits = value; }
        }
		public Tekla.Structures.Model.Model TeklaActiveModel
		{
			get { return _TSModel; }
		}

        /// <summary>
        /// Icon loading and unit setup run only after the drawing connection succeeded, so a failed
        /// connection leaves the icon null and the units unchanged.
        /// </summary>
        public void GetTeklaConnection()
        {
            GetTeklaDrawingConnection();
            if (_DrawingConnection == true)
            {
                GetSolutionPath();
                SetUSImperialSetting();
            }
        }

		/// <summary>
		/// Owner window for the dialogs and information messages.
		/// </summary>
		public System.Windows.Forms.IWin32Window TeklaStructuresMainWindow
		{
			get { return _TeklaStructuresMainWindow; }
			set { _TeklaStructuresMainWindow = value; }
		}

		/// <summary>
		/// Null makes the dialogs hide their icon; GetSolutionPath sets it when the icon file
		/// exists.
		/// </summary>
		public System.Drawing.Icon TeklaIcon
		{
			get { return _TeklaIcon; }
			set { _TeklaIcon=value; }
		}
		
		public bool TeklaDrawingConnection
		{
			get { return _DrawingConnection; }
			set { _DrawingConnection = value; }
		}
		
		/// <summary>
		/// Used as the caption of the connection error message boxes.
		/// </summary>
		public string ServiceApplicationName
		{
			get { return StringResources.GetStringResource(39248); }
		}
		
		public DrawingHandler TeklaDrawingHandle
		{
			get {return _DrawHandler;}
		}

		public bool IsDrawingIsEditorOpen
		{
			get {return Tekla.Structures.TeklaStructures.Drawing.IsEditorOpen;}
		}
		
		public bool IsTSRunning
		{
			get {return Tekla.Structures.TeklaStructures.IsRunning;}
		}
		#endregion

        /// <summary>
        /// Left, Center and Right move objects along X only; Top, Middle and Bottom move them along
        /// Y only; Horizontal and Vertical place objects one after another in a row or column with
        /// a spacing.
        /// </summary>
        public enum Alignment
        {
            Left		= 1,
            Center		= 2,
            Right		= 3,
            Top			= 4,
            Middle		= 5,
            Bottom		= 6,
            Horizontal	= 7,
            Vertical	= 8
        }

		/// <summary>
		/// Runs one alignment pass, and nothing happens unless the permission check passes and
		/// IsDrawingObjectsSelected finds objects. For the AllObjects run type the user picks the
		/// reference point here; otherwise pickedPoint and pickedView are used as given. Horizontal
		/// and Vertical first show the spacing dialog, and a cancel there skips the alignment. Any
		/// exception from the pass is shown in a message box instead of propagating.
		/// </summary>
		public void Run(Alignment AlignmentMethod, Tekla.Structures.Geometry3d.Point pickedPoint, View pickedView, CS_Node_Alignment_DR043.RunExecutionMethodType runType)
		{
            Security sePerm = Security.GetInstance();
            sePerm.SecretProgramNameString = StringResources.GetStringResource(39174);
            sePerm.SecretVersionNumberString = StringResources.GetStringResource(40640);
            // A refused permission ends the run silently, with no dialog and no alignment.
            if (!sePerm.ObtainPermission(true))
            {
                return;
            }
            
            bool AlignWithPickPoint = true;
            double Space_Value = CD_SPACING_DEF;
            // Built on every run but shown only for Horizontal and Vertical below.
            CS_Node_Alignment_DR043.EqualSpacing EqualSpacing = new CS_Node_Alignment_DR043.EqualSpacing(localization);
            EqualSpacing.SetAlignment(AlignmentMethod);
            lastHorizontalAlignValue = Program.LastHorizontalAlignValue;
            lastVerticalAlignValue = Program.LastVerticalAlignValue;
            Point PointPicked = pickedPoint; // This is the first Point Picker
            ViewBase PickPointViewBase = pickedView;
            _RunType = runType;
			
			try
			{
				EqualSpacing.AlignmentService = this; //Pass the Class to the DialogBox
				EqualSpacing.TopMost = TopMost;
				// Clearing the marker makes the first object of this pass the new reference;
				// otherwise the first object would be moved against the reference left from the
				// previous pass.
				_InsertionPoint = null;

				if (_TeklaIcon!=null)
				{
					EqualSpacing.Icon = this._TeklaIcon; //Custimize the icon of the Alignment Dialog Box
				}
				else
				{
					EqualSpacing.ShowIcon = false; // Castomize the ICON...
				}

				// The cast uses the view passed in, before any new pick; a ViewBase that is not a
				// View throws here and ends in the catch below.
				View View = (View) PickPointViewBase;
				if (IsDrawingObjectsSelected())
				{
                    if (runType == CS_Node_Alignment_DR043.RunExecutionMethodType.AllObjects)
                    {
                        // Overwrites both PointPicked and PickPointViewBase with the user's pick.
                        _DrawHandler.GetPicker().PickPoint(StringResources.GetStringResource(39266), out PointPicked, out PickPointViewBase);
                    }

                    // With no point nothing is aligned, but SetLastAlignValue below still runs.
                    if (PointPicked != null)
                    {
                        if (AlignmentMethod == Alignment.Vertical || AlignmentMethod == Alignment.Horizontal)
                        { // Show the EqualSpacing DialogBox
                            EqualSpacing.ShowDialog(TeklaStructuresMainWindow);
                            // Read before the cancel check, so SetLastAlignValue stores this value
                            // whether or not the dialog was cancelled.
                            Space_Value = EqualSpacing.GetSpacings(); //Acquired the Spacing Value from the user
                            if (!EqualSpacing.GetCancel())
                            {
                                AlignAllObjectsByPoint(View, PickPointViewBase, PointPicked, AlignmentMethod, Space_Value, AlignWithPickPoint);
                            }
                        }
                        else
                        {
                            // Edge and center methods take no spacing, so CD_SPACING_DEF (0.0) is
                            // passed.
                            AlignAllObjectsByPoint(View, PickPointViewBase, PointPicked, AlignmentMethod, Space_Value, AlignWithPickPoint);
                        }
                    }

                    // Only Horizontal and Vertical store anything; the other methods fall through
                    // the switch.
                    SetLastAlignValue(AlignmentMethod, Space_Value);
                }//End of IfCondition

			}
			catch( System.Exception Ex )
			{
				// Shows the full exception text, including the stack trace.
				MessageBox.Show(Ex.ToString());
			}
		}//End of Run Method,. to run this AlignmentNodeObject

        /// <summary>
        /// Stores the space value so the user does not have to input the value again.
        /// </summary>
        /// <param name="AlignmentMethod"></param>
        /// <param name="Spacing"></param>
        public void SetLastAlignValue(Alignment AlignmentMethod, double Spacing)
        {
            // Keeps one remembered value per direction in Program's static fields, so it lasts for
            // the life of the process.
            switch (AlignmentMethod)
            {
                case Alignment.Horizontal:
                    {
                        Program.LastHorizontalAlignValue = Spacing;
                        break;
                    }
                case Alignment.Vertical:
                    {
                        Program.LastVerticalAlignValue = Spacing;
                        break;
                    }
            }
        }

        /// <summary>
        /// Connects to Tekla Structures during construction, so a caller can check
        /// TeklaDrawingConnection right after creating the object.
        /// </summary>
        public TextModule(CS_Node_Alignment_DR043.RunExecutionMethodType runType)
		{
            _DrawingSelectedParts = true;
			_DrawingElementList = new ArrayList();
		
			// Eight exact types. Their order does not matter, because a match breaks out of the
			// type loop.
			_ObjectsTypeList = new Type[8] {typeof(Text), typeof(MarkBase), typeof(Mark), typeof(MarkSet), typeof(View), typeof(GridLine),typeof(Symbol), typeof(StraightDimensionSet)};

			GetTeklaConnection();
		}

        /// <summary>
        /// If true this method returns the acctually view scale of attribute scale value of the current view.
        /// </summary>
        public double ActuallViewScale
        {
            get
            {
                // Falls back to 1.0 when no view has been aligned yet or when reading the scale
                // throws; the view is selected before its attributes are read.
                double Orgscale = 1.0;
                
                if (currentView != null)
                { 
                    currentView.Select(); 
                    try
                    { 
                        Orgscale = currentView.Attributes.Scale;
                    }
                    catch{}
                } 
                return Orgscale; 
            }
        }

        /// <summary>
        /// Loads the dialog icon from a file in the folder named by an environment variable; if the
        /// file is missing the icon stays null and the dialogs hide their icon.
        /// </summary>
        private void GetSolutionPath()
        {
            string Environment_CurrentDirectory;
            Environment_CurrentDirectory = System.Environment.GetEnvironmentVariable(StringResources.GetStringResource(39222));

            if (File.Exists(Environment_CurrentDirectory + StringResources.GetStringResource(34614)))
            {
                _TeklaIcon = new System.Drawing.Icon(Environment_CurrentDirectory + StringResources.GetStringResource(34614));
            }
        }

		/// <summary>
		/// Function:Get the connection to Tekla Structures and the active drawing
		/// </summary>
		public  void  GetTeklaDrawingConnection()
		{
			// A new Model and DrawingHandler are created on each call and kept in fields that
			// every later step uses.
			_TSModel = new Tekla.Structures.Model.Model();
			_DrawHandler = new DrawingHandler();
			bool TSModelConn = _TSModel.GetConnectionStatus();

			// When the model connection is down, the handler check is skipped and the
			// active-drawing lookup below decides the outcome.
			if (TSModelConn == true)
			{
				bool TSDrawHndlConn = _DrawHandler.GetConnectionStatus();

				if (TSDrawHndlConn == false)
				{
					MessageBox.Show(StringResources.GetStringResource(39233),ServiceApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Hand);
					_DrawingConnection = false;
					return;
				}
			}

			_ActiveDrawing = _DrawHandler.GetActiveDrawing();

			// A null active drawing stops here with a message and leaves _DrawingConnection false.
			if (_ActiveDrawing == null)
			{
				MessageBox.Show(StringResources.GetStringResource(39331),ServiceApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Hand);
				_DrawingConnection = false;
				return;
			}

			_DrawingConnection = true;
			// Localization is created only on success; without it, IsDrawingObjectsSelected shows
			// the untranslated message.
			CreateLocalization();
		}
		
		#region Alignment section
		/// <summary>
		/// Aligns without a pick point: the sheet itself is used as the pick view, and the origin
		/// is handed to the dimension-set step as its reference.
		/// </summary>
		public bool AlignAllObjectsByPoint(View Views, Alignment AlignMethod, double Space, bool BasedOnPickPoint)
		{
            bool Viewtype = false;
            bool Selection = false; // Selection Type. True = Views False = Markers/Text. To tell what kind of selection was chosen.
			ArrayList AlignSortedDrawingID = new ArrayList();
			ArrayList AlignArrayList = new ArrayList();

            DrawingObjectSelector drawingSelector = _DrawHandler.GetDrawingObjectSelector();
			// Get visible sheet of the picked drawing
			_DrawingSheet = _ActiveDrawing.GetSheet();
			_DrawingSheetViewBase = _DrawingSheet; // No pick view in this overload: the sheet is its place

			//Alignment View is based on the center point of the Original View
			Views.Select();
			// Stored for ActuallViewScale and for creating the rebuilt dimension sets.
			currentView = Views;

			DrawingObjectEnumerator DrawingObjects;
			// The constructor sets this flag to true, so the current selection is used unless a
			// subclass changes it.
			if (_DrawingSelectedParts)
			{
				DrawingObjects = drawingSelector.GetSelected();
			}
			else
			{

				DrawingObjects = Views.GetAllObjects(_ObjectsTypeList);
			}

			// Copy all found DrawingObjects to arraylist
			if ( CopyDrawingObjectsFromView(DrawingObjects, ref AlignArrayList) > 0 )
			{
				// Check what kind of selections were made.
				if ( ViewOrMarkSelection( AlignArrayList, ref Selection) ) //Get Selection Type: Views or Markers?
				{
					// Dimension sets in the selection are rebuilt inside this call, using the
					// undivided Space and the origin as reference.
					AlignSortedDrawingID = StoreObjectsInArrayList(AlignArrayList, Selection, AlignMethod, Space, new Tekla.Structures.Geometry3d.Point(0.0, 0.0, 0.0));
                    if (AlignMethod == Alignment.Horizontal || AlignMethod == Alignment.Vertical)
                    {
                        // The space is divided by the view scale before AlignmentStart uses it.
                        if (!_DrawingSheetViewBase.IsSameDatabaseObject(_DrawingSheet) && Views.Attributes.Scale > 0.0)
			            {
				            Space = Space / Views.Attributes.Scale;
			            }
                    }
					// AlignmentStart moves each object and calls Modify on it; the CommitChanges
					// that follows writes all of them to the drawing at once.
					AlignmentStart(AlignSortedDrawingID, AlignArrayList, Selection, Space, AlignMethod);
					_ActiveDrawing.CommitChanges();
				}
			}
			return Viewtype;
		}

        /// <summary>
        /// Same flow as the overload above, but the reference comes from a picked point. The pick
        /// view, if given, is kept in _DrawingSheetViewBase, and the pick is converted into sheet
        /// coordinates in _PickerSheetPoint. With BasedOnPickPoint true, the first object is moved
        /// onto that point before the others are aligned to it.
        /// </summary>
        public bool AlignAllObjectsByPoint(View Views, ViewBase PickPointViewBase, Point PointPicked, Alignment AlignMethod, double Space, bool BasedOnPickPoint)
		{
            bool Viewtype                       = false; // view type
            bool Selection                      = false; // Selection Type. True = Views False = Markers/Text
			ArrayList AlignSortedDrawingID      = new ArrayList();
            ArrayList AlignArrayList            = new ArrayList();

            if (PickPointViewBase != null)
            {
                _DrawingSheetViewBase = PickPointViewBase; //Assign the ContainerView if valid, else it's null
                PickPointViewBase.Select();
            }

			_PickerPointView = PickPointViewBase as View;
			_AlignWithPickPoint = BasedOnPickPoint;
			DrawingObjectSelector drawingSelector = _DrawHandler.GetDrawingObjectSelector();
			
			Views.Select();              //Alignment View is based on the center point of the Original View
			currentView = Views;

			// Get visible sheet of the picked drawing
			_DrawingSheet = _ActiveDrawing.GetSheet();

			DrawingObjectEnumerator DrawingObjects;

			if (_DrawingSelectedParts)
			{
				DrawingObjects = drawingSelector.GetSelected();
			}
			else
			{
				DrawingObjects = Views.GetAllObjects(_ObjectsTypeList);
			}

			// Copy all found DrawingObjects to arraylist
			if ( CopyDrawingObjectsFromView(DrawingObjects, ref AlignArrayList) > 0 )
			{
				// Check what kind of selections were made.
				if ( ViewOrMarkSelection( AlignArrayList, ref Selection ) ) //Get Selection Type: Views or Markers?
				{
					// This section is to convert all picked sheets into a same view coordinates.
					_PickerSheetPoint = DrawingCoordinateConverter.Convert(_DrawingSheetViewBase, _DrawingSheet, PointPicked);

					// Receives the raw pick, not the sheet-converted one; AlignSortedDimensionSets
					// measures its offsets from this point.
					AlignSortedDrawingID = StoreObjectsInArrayList(AlignArrayList, Selection, AlignMethod, Space, PointPicked);

                    if (AlignMethod == Alignment.Horizontal || AlignMethod == Alignment.Vertical)
                    {
                        // Example: spacing 10 with view scale 20 becomes 0.5 here.
                        // AlignMarkGridText multiplies by its object's own view scale, giving 10
                        // again for a text in that same view, while AlignView uses 0.5 as it is.
                        // When the pick view is the sheet itself, no division happens.
                        if (!_DrawingSheetViewBase.IsSameDatabaseObject(_DrawingSheet) && Views.Attributes.Scale > 0.0)
                        {
                            Space = Space / Views.Attributes.Scale;
                        }
                    }
					AlignmentStart(AlignSortedDrawingID, AlignArrayList, Selection, Space, AlignMethod);
					_ActiveDrawing.CommitChanges();
				}
			}

			return Viewtype;
		}

        /// <summary>
        /// Returns true when at least one object is selected, or, with _DrawingSelectedParts false,
        /// when the sheet holds any object of the listed types. Otherwise it shows an information
        /// message and returns false. The loop body runs once, because it either breaks or returns.
        /// </summary>
        public bool IsDrawingObjectsSelected()
		{
			bool ObjectSelected = true;
			while ( ObjectSelected )
			{
				int Enumeratorsize = 0;
				String msg = StringResources.GetStringResource(39320);
				DrawingObjectEnumerator DrawingObjects;
				
				
				if (_DrawingSelectedParts )
				{
					DrawingObjects = _DrawHandler.GetDrawingObjectSelector().GetSelected();
					DrawingObjects.SelectInstances = false;
					Enumeratorsize=DrawingObjects.GetSize();
				}
				else
				{
					DrawingObjects = _DrawHandler.GetActiveDrawing().GetSheet().GetAllObjects(_ObjectsTypeList);
				}

				// Check Selection Condition
				if ( DrawingObjects != null )
					Enumeratorsize=DrawingObjects.GetSize();

				if ( Enumeratorsize == 0 )
				{
					ObjectSelected = false;

                        // Uses the localized text when CreateLocalization has run, otherwise the
                        // resource string read above.
                        if (localization != null)
                        {
                            msg = localization.GetText(StringResources.GetStringResource(39378));
                        }
                    MessageBox.Show( TeklaStructuresMainWindow, msg, StringResources.GetStringResource(39248), MessageBoxButtons.OK, MessageBoxIcon.Information );
					break;
				}
				
				return ObjectSelected;
			}
			return false;
		}

        /// <summary>
        /// Appends each enumerated object whose exact runtime type is in _ObjectsTypeList and
        /// returns the list's total count, which includes anything the list already held. Derived
        /// types of listed types are skipped, because the test is type equality, not "is".
        /// </summary>
        private int CopyDrawingObjectsFromView(DrawingObjectEnumerator DrawingObjects, ref ArrayList AlignArrayList)
        {
            while (DrawingObjects.MoveNext())
            {
                for (int i = 0; i < _ObjectsTypeList.Length; i++)
                {
                    DrawingObject CurrentObject = DrawingObjects.Current;
                    if (CurrentObject.GetType() == _ObjectsTypeList[i])
                    {
                        AlignArrayList.Add(CurrentObject);
                        break;
                    }
                }
            }
            return AlignArrayList.Count;
        }

        /// <summary>
        /// Switches Tekla's Distance formatting to fractional inches when the advanced option
        /// equals the resource value, and leaves the settings unchanged otherwise. Distance keeps
        /// this in static state, so it affects all Distance formatting in the process.
        /// </summary>
        private void SetUSImperialSetting()
        {
            string Checking = "";

            TeklaStructuresSettings.GetAdvancedOption(StringResources.GetStringResource(34354), ref Checking);

            if (Checking == StringResources.GetStringResource(40640))
            {
                this._UseUSImperialUnits = true;
                Tekla.Structures.Datatype.Distance.CurrentUnitType = Tekla.Structures.Datatype.Distance.UnitType.Inch;
                Tekla.Structures.Datatype.Distance.UseFractionalFormat = true;
            }
        }

        /// <summary>
        /// Always returns true; an exception from the CSLocalization constructor propagates to
        /// GetTeklaDrawingConnection.
        /// </summary>
        private bool CreateLocalization()
        {
            localization = new CSLocalization(StringResources.GetStringResource(34340));
            return true;
        }

		/// <summary>
		/// Moves CurrentView only when it is the same database object as AlignedID; for any other
		/// pair it does nothing. The first matching view of a pass sets the reference and stays
		/// where it is, unless a pick point is used, in which case InitPickerPoint moves it. Later
		/// views keep the offset between their origin and the edge being aligned, so moving the
		/// origin moves that edge onto the reference. Returns 1 in every case.
		/// </summary>
		protected int AlignView(View CurrentView, object AlignedID, Alignment AlignMethod, double Spacings, bool Flag)
		{
			DrawingObject Drawobj;
			double Space;
			double Width;

			Drawobj = AlignedID as DrawingObject;

			// Compare the ID
			if ( CurrentView.IsSameDatabaseObject( Drawobj ) )
			{
				Flag = true;

				if ( _InsertionPoint == null )
				{ 
					// For the first element, take it as a base alignment
					_InsertionPoint = CurrentView.Origin;

					if (!_AlignWithPickPoint)
					{
						_Height = CurrentView.Height;
						_Width = CurrentView.Width;
						// Based on this _AlignPointRef points, other views should be aligned along with it.
						_AlignPointRef = InitialRefPoint(AlignMethod, CurrentView);
					}
					else
					{
						// In pick mode the reference is the picked sheet point, and
						// InitPickerPoint moves this first view onto it.
						_AlignPointRef = _PickerSheetPoint;
						InitPickerPoint(AlignMethod, CurrentView);
					}
				}
				else
				{
					switch ( AlignMethod )
					{
						case Alignment.Left:	  
							// Alignment to left		
							Space = CurrentView.Origin.Y;
							// Left example: origin X 150 with box left edge 100 gives an offset of
							// 50. With reference X 20 the origin becomes 70, putting the left edge
							// at 20, and Y is kept.
							Width = CurrentView.Origin.X - CurrentView.GetAxisAlignedBoundingBox().UpperLeft.X;
							CurrentView.Origin.Y = Space;
							CurrentView.Origin.X = _AlignPointRef.X + Width;
							break;
		
						case Alignment.Center:
							// Alignment to center	
							Space = CurrentView.Origin.Y;
							Width = CurrentView.Origin.X - CurrentView.GetAxisAlignedBoundingBox().UpperLeft.X;
							CurrentView.Origin.Y = Space;
							// Centers this view on the first view's width: with reference X 0,
							// _Width 200 and this view 100 wide, its left edge lands at 50.
							CurrentView.Origin.X = _AlignPointRef.X + (_Width -CurrentView.Width)/2.0 + Width;
							break;

						case Alignment.Right: 
							// Alignment to right
							Space = CurrentView.Origin.Y;
							Width = CurrentView.Origin.X - CurrentView.GetAxisAlignedBoundingBox().UpperLeft.X;
							CurrentView.Origin.Y = Space;
							// Puts the right edge at reference X plus _Width, which is the first
							// view's right edge, because Right also starts from the first view's
							// left edge.
							CurrentView.Origin.X = _AlignPointRef.X - CurrentView.Width + _Width + Width;
							break;

						case Alignment.Top:
							// Alignment to top	
							Width = CurrentView.Origin.X;
							// Offset from the origin down to the top edge; adding it to the
							// reference Y lands the top edge on the reference.
							Space = CurrentView.Origin.Y - CurrentView.GetAxisAlignedBoundingBox().UpperLeft.Y;
							CurrentView.Origin.X = Width;
							CurrentView.Origin.Y = _AlignPointRef.Y + Space;
							break;

						case Alignment.Middle:
							// Alignment to middle
							Width = CurrentView.Origin.X;
							Space = CurrentView.Origin.Y - CurrentView.GetAxisAlignedBoundingBox().LowerLeft.Y;
							CurrentView.Origin.X = Width;
							// Bottom edge goes to reference Y plus half the height difference,
							// centering this view on the first view's height.
							CurrentView.Origin.Y = _AlignPointRef.Y + (_Height - CurrentView.Height)/2.0 + Space;
							break;

						case Alignment.Bottom:
							// Alignment to bottom	
							Width = CurrentView.Origin.X;
							Space = CurrentView.Origin.Y - CurrentView.GetAxisAlignedBoundingBox().LowerLeft.Y;
							CurrentView.Origin.X = Width;
							CurrentView.Origin.Y = _AlignPointRef.Y + Space;
							break;
		
						case Alignment.Vertical:
							// Vertical Alignment
							Width = CurrentView.Origin.X;
							Space = CurrentView.Origin.Y - CurrentView.GetAxisAlignedBoundingBox().LowerLeft.Y;
							CurrentView.Origin.X = Width;
							// Vertical example: reference Y 300, spacing 10, height 80 and an
							// origin 40 above the bottom edge give origin Y 250, so the view spans
							// 210 to 290, which is 10 below the reference.
							CurrentView.Origin.Y = _AlignPointRef.Y - Spacings - CurrentView.Height+Space;
							// Advances the reference to this view's new bottom edge for the next
							// view; the box is read after Origin is set and before Modify.
							_AlignPointRef.Y = CurrentView.GetAxisAlignedBoundingBox().LowerLeft.Y;
							break;

						case Alignment.Horizontal:
							// Horizontal Alignment	
							Space = CurrentView.Origin.Y;
							Width = CurrentView.Origin.X - CurrentView.GetAxisAlignedBoundingBox().LowerRight.X;
							CurrentView.Origin.Y = Space;
							// The left edge lands Spacings to the right of the reference, and the
							// reference then moves to this view's right edge.
							CurrentView.Origin.X = _AlignPointRef.X + Spacings + CurrentView.Width + Width;
							_AlignPointRef.X = CurrentView.GetAxisAlignedBoundingBox().LowerRight.X;
							break;
					}

					// Update the data in the database
					CurrentView.Modify();
				}
			}
			return 1;
		}

		/// <summary>
		/// Text, mark and symbol counterpart of AlignView, acting only when DrawingObj is the same
		/// database object as AlignedID. Positions are worked out in the object's own view
		/// coordinates. _AlignPointRef is converted from sheet to view before the move and back
		/// after it, so objects in different views line up on the sheet. Spacings is multiplied by
		/// the object's view scale. Returns 1 in every case.
		/// </summary>
		protected int AlignMarkGridText( DrawingObject DrawingObj, object AlignedID, Alignment AlignMethod, double Spacings, bool Flag )
		{
			DrawingObject drawobj;	    // the object to be aligned
			View			cdview			= null;
			ViewBase		drawviewbase	= null;
			double			CViewScale		= 0.0;	// scale of the view
			Text			drawtext		= null;	// text object
			MarkBase		drawmark		= null;	// mark object
			Symbol			drawsymbol		= null;	// symbol object
			RectangleBoundingBox DrawAABB	= null;	// drawing Object AABB
			Tekla.Structures.Geometry3d.Point	Drawinspoint	= null;	// Objects InsertionPoint
	
			drawobj = AlignedID as DrawingObject;

			// Convert to text object to get extended properties
			if ( DrawingObj is Text )
			{
				drawtext = DrawingObj as Text;
				DrawAABB = drawtext.GetAxisAlignedBoundingBox();
				Drawinspoint = drawtext.InsertionPoint;
				drawviewbase = drawtext.GetView();
				cdview = drawviewbase as View;
				// Scale for a text whose view is not a View; replaced below otherwise.
				CViewScale = 1.0;
			}
			else if ( DrawingObj is MarkBase )	// mark object
			{
				drawmark = DrawingObj as MarkBase;
				DrawAABB = drawmark.GetAxisAlignedBoundingBox();
				Drawinspoint = drawmark.InsertionPoint;
				drawviewbase = drawmark.GetView();
				cdview = drawviewbase as View;
			}
			else if (DrawingObj is Symbol)
			{
				drawsymbol = DrawingObj as Symbol;
				DrawAABB = drawsymbol.GetAxisAlignedBoundingBox();
				Drawinspoint = drawsymbol.InsertionPoint;
				drawviewbase = drawsymbol.GetView();
				cdview = drawviewbase as View;
			}
			// get the view so that a view scale can be determined
			if ( cdview != null )
			{
				// select the view to set it as current drawing object
				// and get the current scale
				cdview.Select();
				CViewScale = cdview.Attributes.Scale;
				// The caller has already divided by the aligned view's scale, so for an object in
				// that same view the two steps cancel out.
				Spacings = Spacings * CViewScale;
			}

			// Compare the ID and treat the first drawing object as the reference!
			if ( DrawingObj.IsSameDatabaseObject( drawobj ) )
			{
				Flag = true;

				if ( _InsertionPoint == null )
				{ 
					// this first object is used as starting basis for the alignment
					_InsertionPoint = _PickerSheetPoint;

					if (!_AlignWithPickPoint)
					{ 
						// get the start points
						_AlignPointRef = InitialRefPoint(AlignMethod, DrawingObj);
					}
					else
					{
						_AlignPointRef = _PickerSheetPoint;
						// This is to convert all into a same view coordinates.
						_AlignPointRef = DrawingCoordinateConverter.Convert( _DrawingSheet, drawviewbase, _AlignPointRef );
						InitPickerPoint(AlignMethod, DrawingObj);
					}

					// this first object is used only as a oriign for the alignment
					_AlignPointRef = DrawingCoordinateConverter.Convert( drawviewbase, _DrawingSheet, _AlignPointRef );
				}
				else
				{
					//this next object takes place in the for vertical/horizontal
					_AlignPointRef = DrawingCoordinateConverter.Convert( _DrawingSheet, drawviewbase, _AlignPointRef);
					switch ( AlignMethod )
					{
						case Alignment.Left:
							// The insertion point keeps its offset to the box's left edge, so the
							// left edge lands on the reference X. Example: insertion X 60, left
							// edge 50 and reference 20 give insertion X 30.
							_CurWidth = Drawinspoint.X - DrawAABB.UpperLeft.X;		
							Drawinspoint.X = _AlignPointRef.X + _CurWidth;
							if (drawmark != null)
							{
								// Only marks update the reference here and in Right, Top and
								// Bottom; texts and symbols keep aligning to the edge carried so
								// far.
								_AlignPointRef = drawmark.GetAxisAlignedBoundingBox().UpperLeft;
							}
							break;
		
						case Alignment.Center:
							// Center and Middle put the insertion point itself on the reference
							// line.
							Drawinspoint.X = _AlignPointRef.X;
							break;

						case Alignment.Right:
							// Offset from the insertion point to the box's right edge, subtracted
							// so the right edge lands on the reference X.
							_CurWidth = DrawAABB.UpperRight.X - Drawinspoint.X;
							Drawinspoint.X = _AlignPointRef.X - _CurWidth;
							if (drawmark != null)
							{
								_AlignPointRef = drawmark.GetAxisAlignedBoundingBox().UpperRight;
							}
							break;

						case Alignment.Top:		
							// Top example: box top 110, insertion Y 100 and reference 300 give
							// insertion Y 290, putting the top edge at 300.
							_CurWidth = DrawAABB.UpperLeft.Y - Drawinspoint.Y;
							Drawinspoint.Y = _AlignPointRef.Y - _CurWidth; // for swapping
							if (drawmark != null)
							{
								_AlignPointRef = drawmark.GetAxisAlignedBoundingBox().UpperLeft;
							}
							break;

						case Alignment.Middle:
							Drawinspoint.Y = _AlignPointRef.Y;
							break;

						case Alignment.Bottom:		
							// Usually negative, because the bottom edge sits below the insertion
							// point; subtracting it puts the bottom edge on the reference Y.
							_CurWidth = DrawAABB.LowerLeft.Y - Drawinspoint.Y;
							Drawinspoint.Y = _AlignPointRef.Y - _CurWidth;
							if (drawmark != null)
							{
								_AlignPointRef = drawmark.GetAxisAlignedBoundingBox().LowerLeft;
							}
							break;
		
						case Alignment.Horizontal:
							_CurWidth = DrawAABB.UpperRight.X - Drawinspoint.X;
							// Example: insertion X 100, box right 130, reference 200 and spacing 5
							// give insertion X 235. The reference then moves to the box's
							// upper-right, as read after this change and before Modify.
							Drawinspoint.X = _AlignPointRef.X + _CurWidth + Spacings; // for swapping
							if (drawtext != null)
							{
								_AlignPointRef = drawtext.GetAxisAlignedBoundingBox().UpperRight;
							}
							else if (drawmark != null)
							{
								_AlignPointRef = drawmark.GetAxisAlignedBoundingBox().UpperRight;
							}
							else if (drawsymbol != null)
							{
								_AlignPointRef = drawsymbol.GetAxisAlignedBoundingBox().UpperRight;
							}
							break;

						case Alignment.Vertical:		
							_CurWidth = DrawAABB.LowerLeft.Y - Drawinspoint.Y;
							// Example: box bottom 40 and insertion Y 50 give -10, so with
							// reference 300 and spacing 5 the insertion Y becomes 285. The
							// reference then moves to the box's lower-left.
							Drawinspoint.Y = _AlignPointRef.Y + _CurWidth - Spacings;
							if (drawtext != null)
							{
								_AlignPointRef = drawtext.GetAxisAlignedBoundingBox().LowerLeft;
							}
							else if (drawmark != null)
							{
								_AlignPointRef = drawmark.GetAxisAlignedBoundingBox().LowerLeft;
							}
							else if (drawsymbol != null)
							{
								_AlignPointRef = drawsymbol.GetAxisAlignedBoundingBox().LowerLeft;
							}
							break;
					}

					//Want to go back to the sheet
					_AlignPointRef = DrawingCoordinateConverter.Convert( drawviewbase, _DrawingSheet, _AlignPointRef );

					// Update the data in the database
					DrawingObj.Modify();
				}
			}
			
			return 1;
		}

		/// <summary>
		/// Walks the sorted ID list and, for each ID, scans every collected object. Each object of
		/// the chosen kind goes to the align method, which acts only on the one matching the ID.
		/// The sorted order therefore decides which object becomes the reference and the order in
		/// which rows and columns are built. Cost is IDs times objects, and the result is 1.
		/// </summary>
		protected int AlignmentStart(ArrayList IDList, ArrayList AlignObjects, bool Selection, double Space, Alignment AlignMethod)
		{		
			bool Flag = false;

			foreach( ClassId drawObj in IDList )
			{
				Flag = false;

				for ( int i = 0; i < AlignObjects.Count; i++ )
				{
					if ( !Selection )  // are we selecting text or view
					{
						// false => Views
						if ( AlignObjects[i] is View )
						{
							View viewObj = AlignObjects[i] as View;
							viewObj.Select();
							AlignView( viewObj, drawObj.ID, AlignMethod, Space, Flag );
						}
					}
					else
					{          //Text
						// Only texts, marks and symbols are moved in this group; other collected
						// types are passed over.
						if ( AlignObjects[i] is Text )
						{
							Text textObj = AlignObjects[i] as Text;
							textObj.Select();
							AlignMarkGridText( textObj, drawObj.ID, AlignMethod, Space, Flag );
						}
						else if ( AlignObjects[i] is MarkBase )
						{
							MarkBase markObj = AlignObjects[i] as MarkBase;
							markObj.Select();
							AlignMarkGridText( markObj, drawObj.ID, AlignMethod, Space, Flag );
						}
						else if (AlignObjects[i] is Symbol)
						{
							Symbol symbObj = AlignObjects[i] as Symbol;
							symbObj.Select();
							AlignMarkGridText(symbObj, drawObj.ID, AlignMethod, Space, Flag);
						}
					}	
				}
			}
			return 1;
		}

		/// <summary>
		/// Builds the list AlignmentStart walks. It holds one ClassId per view in view mode, or per
		/// text, mark, grid line and symbol in text mode, keyed by a corner of its box in sheet
		/// coordinates. Dimension sets get no key; they are collected and rebuilt right away by
		/// AlignSortedDimensionSets. The list is sorted by X for Left, Center, Right and Horizontal
		/// and by descending Y for Top, Middle, Bottom and Vertical, with the exceptions below.
		/// </summary>
		protected ArrayList StoreObjectsInArrayList(ArrayList AlignObjects, bool Selection, Alignment AlignMethod, double Space, Tekla.Structures.Geometry3d.Point PickedPoint) // Sorting Alignment part
		{
			Tekla.Structures.Geometry3d.Point drawPoint = new Tekla.Structures.Geometry3d.Point();
			Tekla.Structures.Geometry3d.Point boundPoint = new Tekla.Structures.Geometry3d.Point();

			int xSortCheck, ySortCheck;

			// Set to 1 when two consecutive objects share X (or Y) within accuracyLimit; the first
			// object is compared against the starting 0.0.
			xSortCheck = 0; //For checking the same Xcoord for all objects
			ySortCheck = 0; //For checking the same Ycoord for all objects

			double xCoord = 0.0;
			double yCoord = 0.0;
			double xCoordRef = 0.0;
			double yCoordRef = 0.0;
			double accuracyLimit = 0.0001;

			ArrayList AlignSortedDrawingID = new ArrayList();

            // Default view for the coordinate conversion; each text-mode object replaces it with
            // its own view.
            ViewBase ActiveViewTargetBasedBase = _DrawingSheetViewBase; // The current home view of the selected part.
            
            ArrayList DimensionSetSelected = new ArrayList();

			for( int i = 0; i < AlignObjects.Count; i++ )
			{
				if ( !Selection ) //Selected are Views!
				{
					if ( AlignObjects[i] is View )
					{
						View ViewObj = AlignObjects[i] as View;
						ViewObj.Select();
						boundPoint = ViewObj.GetAxisAlignedBoundingBox().UpperLeft;
						// Key for a view: its upper-left corner raised by the view height.
						boundPoint.Y = boundPoint.Y + ViewObj.Height;

						// setting if the alignment are like this
						// |----------|		If Horizontal Alignment is selected, then
						// | container|		the object will be sorted by y-coord.
						// |____view  |		due to that are in a straight line towards x-direction.
						// |          |
						// |----------|
						//
						//
						//	  view1			If in the diagram below is what you have! it means
						//	they are anywhere in a random position!thus in vertical
						//	alignment, the best method is to base the y-coordinates.
						//	                                 base 
						//		  |----------|                |
						//        | container|   |---------|  |
						//        |____view  |   | view 2  |  | view 3   |------|
						//        |          |   |_________|  |          ||      |
						//  view 5|----------|              \ |    View 4||______|
						//                                 \|/
						//

                        xCoordRef = boundPoint.X;
                        yCoordRef = boundPoint.Y;
                        
                        if (System.Math.Abs(xCoordRef - xCoord) < accuracyLimit)
						{
							xSortCheck = 1;
						}

                        if (System.Math.Abs(yCoordRef - yCoord) < accuracyLimit)
                        {
                            ySortCheck = 1;
                        }

						xCoord = xCoordRef;
						yCoord = yCoordRef;

						AlignSortedDrawingID.Add( new ClassId ( AlignObjects[i], xCoord, yCoord ) );	// get the geometric
					}
				}
				else
				{  
					bool IsTextMarkType = false;

					if ( AlignObjects[i] is Text )
					{
                        Text TextObjTwo = AlignObjects[i] as Text;
                        
                        ActiveViewTargetBasedBase = TextObjTwo.GetView();

                        View TargetView = ActiveViewTargetBasedBase as View; 
                        if (TargetView != null)
                        {
                            TargetView.Select();
                        }

						TextObjTwo.Select();
						drawPoint = TextObjTwo.GetAxisAlignedBoundingBox().UpperLeft;
						IsTextMarkType=true;
					}
					else if ( AlignObjects[i] is MarkBase )
					{
                        MarkBase MarkObjTwo = AlignObjects[i] as MarkBase;
                        
                        ActiveViewTargetBasedBase = MarkObjTwo.GetView();

                        View TargetView = ActiveViewTargetBasedBase as View;
                        if (TargetView != null)
                        {
                            TargetView.Select();
                        }

                        MarkObjTwo.Select();
						drawPoint = MarkObjTwo.GetAxisAlignedBoundingBox().UpperLeft;
						IsTextMarkType=true;
					}
					else if ( AlignObjects[i] is GridLine )
					{
                        GridLine GridObjTwo = AlignObjects[i] as GridLine;
                        GridObjTwo.Select();

                        ActiveViewTargetBasedBase = GridObjTwo.GetView();

                        View TargetView = ActiveViewTargetBasedBase as View;
                        if (TargetView != null)
                        {
                            TargetView.Select();
                        }

						// Grid lines are keyed by the box of their start label.
						drawPoint = GridObjTwo.StartLabel.GetAxisAlignedBoundingBox().UpperLeft;
						
                        IsTextMarkType=true;
					}
					else if ( AlignObjects[i] is Symbol )
					{
						Symbol SymbolObjTwo = AlignObjects[i] as Symbol;
                        SymbolObjTwo.Select();
                        
                        ActiveViewTargetBasedBase = SymbolObjTwo.GetView();
                        
                        View TargetView = ActiveViewTargetBasedBase as View;
                        if (TargetView != null)
                        {
                            TargetView.Select();
                        }
                        drawPoint = SymbolObjTwo.GetAxisAlignedBoundingBox().UpperLeft;
						IsTextMarkType=true;
					}
                    else if (AlignObjects[i] is StraightDimensionSet)
                    {
                        StraightDimensionSet DimSetInsertion = AlignObjects[i] as StraightDimensionSet;
                        DimSetInsertion.Select();

                        ActiveViewTargetBasedBase = DimSetInsertion.GetView();

                        View TargetView = ActiveViewTargetBasedBase as View;          // Store the dimensionsets in an ArrayList object
                        // Dimension sets get no ClassId; IsTextMarkType stays false, so the key
                        // code below skips them.
                        DimensionSetSelected.Add(DimSetInsertion);
                        if (TargetView != null)
                        {
                            TargetView.Select();
                        }
                    }

					if(IsTextMarkType)
					{
                        // Converts the key from the object's view into sheet coordinates, so
                        // objects from different views sort together.
                        drawPoint = DrawingCoordinateConverter.Convert(ActiveViewTargetBasedBase, _DrawingSheet, drawPoint);

						xCoordRef = drawPoint.X;
						yCoordRef = drawPoint.Y;

                        if (System.Math.Abs(xCoordRef - xCoord) < accuracyLimit)
						{
							xSortCheck = 1;
						}

						if (System.Math.Abs(yCoordRef - yCoord) < accuracyLimit)
						{
							ySortCheck = 1;
						}

						xCoord = xCoordRef;
						yCoord = yCoordRef;

                        AlignSortedDrawingID.Add(new ClassId(AlignObjects[i], xCoord, yCoord));
					}
				}
			}

            // Align the StraigthDimensionSet objects
            if (DimensionSetSelected.Count != 0)
            {
                // Runs before the sort below; dimension sets are rebuilt here whatever happens to
                // the other objects.
                AlignSortedDimensionSets(DimensionSetSelected, PickedPoint, Space, AlignMethod);
            }
			
            if (AlignMethod == Alignment.Horizontal || AlignMethod == Alignment.Left || AlignMethod == Alignment.Right  || AlignMethod == Alignment.Center)
			{
				// A repeated X means objects stacked in one column, so Horizontal orders them by
				// Y, top first, through Sort then Reverse. Example: keys (0,50), (0,10), (0,30)
				// end up ordered 50, 30, 10.
				if (AlignMethod == Alignment.Horizontal && xSortCheck == 1)
				{
					ClassId.SortOrder = ClassId.SortMethod.YCoord;
					AlignSortedDrawingID.Sort();
					AlignSortedDrawingID.Reverse();
				}
				else
				{
					ClassId.SortOrder = ClassId.SortMethod.XCoord;
					AlignSortedDrawingID.Sort();
				}
			}
			if (AlignMethod == Alignment.Vertical || AlignMethod == Alignment.Top || AlignMethod == Alignment.Bottom || AlignMethod == Alignment.Middle)
			{
				// A repeated Y means objects side by side in one row, so Vertical orders them left
				// to right by X; otherwise Sort then Reverse gives descending Y, top first.
				if (AlignMethod == Alignment.Vertical && ySortCheck == 1)
				{
                    ClassId.SortOrder = ClassId.SortMethod.XCoord;
					AlignSortedDrawingID.Sort();
				}
				else
				{
					ClassId.SortOrder = ClassId.SortMethod.YCoord;
					AlignSortedDrawingID.Sort();
					AlignSortedDrawingID.Reverse();
				}

			}
            return AlignSortedDrawingID;    
		}

        /// <summary>
        /// Function for sorting the dimensionsets in the selection.
        /// Issue: TSDRAW-177
        /// </summary>
        /// <param name="AlignArrayList"></param>
        /// <param name="ReferencePoint"></param>
        /// <param name="Space"></param>
        /// <param name="alignMethod"></param>
        private void AlignSortedDimensionSets(ArrayList AlignArrayList, Point ReferencePoint, double Space, Alignment alignMethod)
        {
            ArrayList AlignSortedDrawingID = new ArrayList();
            foreach (Object Target in AlignArrayList)
            {
                StraightDimensionSet TargetDimSet = Target as StraightDimensionSet;

                if (TargetDimSet != null)
                {
                    DrawingObjectEnumerator Dimensions = TargetDimSet.GetObjects();

                    bool IsFirstIteration = true;
                    // Only the first dimension of each set is read for the sort key; the loop ends
                    // after one pass.
                    while (Dimensions.MoveNext() && IsFirstIteration == true)
                    {
                        StraightDimension CurrentDim = Dimensions.Current as StraightDimension;
                        if (CurrentDim != null)
                        {
                            // Point on the dimension line: the start point moved along the unit up
                            // direction by the dimension distance, taken as a vector from the
                            // origin.
                            Vector TargetDimensionSetUpVector = new Vector(CurrentDim.StartPoint + CurrentDim.UpDirection.GetNormal() * CurrentDim.Distance);

                            double DotProduct = 0.0;
                            if (alignMethod == Alignment.Vertical)
                            {
                                // Dotting with -Y gives -Y, so the ascending sort puts the highest
                                // dimension line first. Example: lines at Y 300 and 100 get keys
                                // -300 and -100.
                                DotProduct = new Vector(0.0, -1.0, 0.0).Dot(TargetDimensionSetUpVector);

                                ClassId DimClassID = new ClassId(TargetDimSet, 0, DotProduct);

                                AlignSortedDrawingID.Add(DimClassID);

                                // The sort key is a static setting on ClassId, so it has to be set
                                // before the Sort below.
                                ClassId.SortOrder = ClassId.SortMethod.YCoord;
                            }
                            else if (alignMethod == Alignment.Horizontal)
                            {
                                DotProduct = new Vector(1.0, 0.0, 0.0).Dot(TargetDimensionSetUpVector);

                                ClassId DimClassID = new ClassId(TargetDimSet, DotProduct, 0);

                                AlignSortedDrawingID.Add(DimClassID);

                                ClassId.SortOrder = ClassId.SortMethod.XCoord;
                            }
                        }
                        IsFirstIteration = false;
                    }
                }
            }

            AlignSortedDrawingID.Sort();

            // A negative spacing reverses the order here and, through Math.Sign, the stacking
            // direction below.
            if (Space < 0)
            {
                AlignSortedDrawingID.Reverse();
            }

            // Grows by |Space| after each set, so the n-th set sits n times |Space| beyond the
            // first.
            double Offset = 0.0;

            foreach (Object Target in AlignSortedDrawingID)
            {
                if ((Target as ClassId).ID is StraightDimensionSet)
                {
                    StraightDimensionSet TargetDimSet = (Target as ClassId).ID as StraightDimensionSet;
                    if (TargetDimSet != null)
                    {
                        TargetDimSet.Select();

                        double OffsetAmount     = 0;
                        Vector Direction        = null;

                        PointList CreatingPoints = new PointList();                        
                        DrawingObjectEnumerator Dimensions = TargetDimSet.GetObjects();

                        bool IsFirstIteration = true;
                        while (Dimensions.MoveNext())
                        {
                            StraightDimension CurrentDim = Dimensions.Current as StraightDimension;
                            if (CurrentDim != null)
                            {
                                if (IsFirstIteration == true)
                                {
                                    // Measured from the first dimension's start point to the
                                    // reference point, then projected onto the alignment axis.
                                    Vector newVector = new Vector(ReferencePoint - CurrentDim.StartPoint);
                                    OffsetAmount = 0.0;
                                    if (alignMethod == Alignment.Vertical)
                                    {
                                        OffsetAmount = new Vector(0.0, 1.0, 0.0).Dot(newVector);

                                        double OffsetMultiplier = Math.Sign(Space);
                                        // Vertical example: reference Y 500, first start Y 100 and
                                        // Space 10 give offsets 400, 390 and 380 for three sets.
                                        // With Space 0, Math.Sign gives 0 and all sets share one
                                        // offset.
                                        OffsetAmount -= Offset * OffsetMultiplier;

                                        Direction = new Vector(0.0, 1.0, 0.0);
                                    }
                                    else if (alignMethod == Alignment.Horizontal)
                                    {
                                        OffsetAmount = new Vector(1.0, 0.0, 0.0).Dot(newVector);

                                        double OffsetMultiplier = Math.Sign(Space);
                                        // Horizontal stacks the other way: 400, 410 and 420 for
                                        // the same numbers.
                                        OffsetAmount += Offset * OffsetMultiplier;

                                        Direction = new Vector(1.0, 0.0, 0.0);
                                    }
                                }

                                IsFirstIteration = false;
                            }

                            // Collects each distinct start and end point of the set's dimensions,
                            // skipping duplicates, as the measuring points of the new set.
                            if (CreatingPoints.Contains(CurrentDim.StartPoint) == false)
                            {
                                CreatingPoints.Add(CurrentDim.StartPoint);
                            }
                            if (CreatingPoints.Contains(CurrentDim.EndPoint) == false)
                            {
                                CreatingPoints.Add(CurrentDim.EndPoint);
                            }
                        }

                        StraightDimensionSetHandler DimensionSetHandler = new StraightDimensionSetHandler();
                        StraightDimensionSet.StraightDimensionSetAttributes DimensionSetAttributes = TargetDimSet.Attributes;
                        // The new set reuses the original's attributes with placing switched to
                        // Fixed.
                        DimensionSetAttributes.Placing.Placing = DimensionSetBaseAttributes.Placings.Fixed;

                        // Created in currentView, the last view passed to AlignAllObjectsByPoint.
                        DimensionSetHandler.CreateDimensionSet(currentView, CreatingPoints, Direction, OffsetAmount , DimensionSetAttributes);
                    }
                }
                Offset += Math.Abs(Space);
            }

            // Deletes every original set from the input list once all the new ones exist.
            foreach (Object Target in AlignArrayList)
            {
                if (Target is StraightDimensionSet)
                {
                    StraightDimensionSet TargetDimSet = Target as StraightDimensionSet;

                    if (TargetDimSet != null)
                    {
                        TargetDimSet.Delete();
                    }
                }
            }
        }

		/// <summary>
		/// This class is use just to know what the selection was ordered.
		/// </summary>
		/// <param name="AlignObjects"></param>
		/// <param name="SelectionType"></param>
		/// <returns></returns>
		protected bool ViewOrMarkSelection(ArrayList AlignObjects, ref bool SelectionType)
		{
			bool View = false;
			bool Texts = false;
			bool RetValue = true;
			bool SelectedTexts = false;
			
			for( int i = 0; i < AlignObjects.Count; i++ )
			{
				if ( AlignObjects[i] is View )
				{
					View = true;
				}
				else
				{
					Texts = true;
				}
				
				// Stops scanning once both kinds have been seen, since the answer can no longer
				// change.
				if ( View )
				{
					if ( Texts )
					{
						break;
					}
				}
			}

			if ( View && Texts )
			{
				CS_Node_Alignment_DR043.AlignTextView dlg = new CS_Node_Alignment_DR043.AlignTextView(localization);

				dlg.TopMost = _TopMost;
				dlg.AlignmentService = this;
				
				if ( _TeklaIcon !=null )
				{
					dlg.Icon = this._TeklaIcon; //Custimize the icon of the Alignment Dialog Box
				}
				else
				{
					dlg.ShowIcon = false; // Castomize the ICON...
				}
				// If OK is pressed with neither option checked, SelectedTexts stays false and
				// views are aligned.
				if ( dlg.ShowDialog( _TeklaStructuresMainWindow) == DialogResult.OK )
				{
					if ( dlg.Texts.Checked )
					{
						SelectedTexts = true;
					}
					else if ( dlg.Views.Checked )
					{
						SelectedTexts = false;
					}
				}
				else
				{
					RetValue = false;
				}
			}
			else if ( !View && Texts )
			{
				SelectedTexts = true;
			}
			else
			{
				// Views alone are aligned as views; an empty list aligns nothing.
				SelectedTexts = false;
				RetValue = View;
			}

			SelectionType = SelectedTexts;
			return RetValue;
		}
		#endregion

		#region Alignment Position section
		/// <summary>
		/// Reference corner of the first view when no pick point is used: its left edge for Left
		/// and Center, its top for Top, its bottom for Middle, Bottom and Vertical, and its
		/// lower-right for Horizontal. Right also takes the upper-left, because AlignView adds
		/// _Width to reach the right edge.
		/// </summary>
		protected Tekla.Structures.Geometry3d.Point InitialRefPoint(Alignment AlignMethod, View CurrentView)
		{
			Tekla.Structures.Geometry3d.Point alignPointRef = new Tekla.Structures.Geometry3d.Point();

			switch ( AlignMethod )
			{
				case Alignment.Left:
					alignPointRef = CurrentView.GetAxisAlignedBoundingBox().UpperLeft;
					break;

				case Alignment.Center:
					alignPointRef = CurrentView.GetAxisAlignedBoundingBox().LowerLeft;
					break;

				case Alignment.Right:
					alignPointRef = CurrentView.GetAxisAlignedBoundingBox().UpperLeft;
					break;

				case Alignment.Top:
					alignPointRef = CurrentView.GetAxisAlignedBoundingBox().UpperLeft;
					break;

				case Alignment.Middle:
					alignPointRef = CurrentView.GetAxisAlignedBoundingBox().LowerLeft;
					break;

				case Alignment.Bottom:
					alignPointRef = CurrentView.GetAxisAlignedBoundingBox().LowerLeft;
					break;

				case Alignment.Vertical:
                    alignPointRef = CurrentView.GetAxisAlignedBoundingBox().LowerLeft;
					break;

				case Alignment.Horizontal:
					alignPointRef = CurrentView.GetAxisAlignedBoundingBox().LowerRight;
					break;
			}
			return alignPointRef;
		}

		/// <summary>
		/// Reference point of the first text, mark or symbol, in its view's coordinates. Center
		/// uses the insertion point's X at the box top and Middle the insertion point itself, so
		/// later objects line up on insertion points. The other methods use the matching box
		/// corner.
		/// </summary>
		protected Tekla.Structures.Geometry3d.Point InitialRefPoint(Alignment AlignMethod, DrawingObject DrawingObj)
		{
			Tekla.Structures.Geometry3d.Point alignPointRef = new Tekla.Structures.Geometry3d.Point();
			RectangleBoundingBox drawingAABB	= null;	// drawing Object AABB
			Tekla.Structures.Geometry3d.Point	drawInsPoint	= null;	// Objects InsertionPoint

			if ( DrawingObj is Text )
			{
				Text drawText = DrawingObj as Text;
				drawingAABB = drawText.GetAxisAlignedBoundingBox();
				drawInsPoint = drawText.InsertionPoint;
			}
			else if ( DrawingObj is MarkBase )	// mark object
			{
				MarkBase drawMark = DrawingObj as MarkBase;
				drawingAABB = drawMark.GetAxisAlignedBoundingBox();
				drawInsPoint = drawMark.InsertionPoint;
			}
			else if (DrawingObj is Symbol)
			{
				Symbol drawSymbol = DrawingObj as Symbol;
				drawingAABB = drawSymbol.GetAxisAlignedBoundingBox();
				drawInsPoint = drawSymbol.InsertionPoint;
			}

			switch ( AlignMethod )
			{
				case Alignment.Left:
					alignPointRef = drawingAABB.UpperLeft;
					break;

				case Alignment.Center:
					alignPointRef = drawingAABB.UpperLeft;
					alignPointRef.X = drawInsPoint.X;
					break;

				case Alignment.Right:
					alignPointRef = drawingAABB.UpperRight;
					break;

				case Alignment.Top:
					alignPointRef = drawingAABB.UpperLeft;
					break;

				case Alignment.Middle:
					alignPointRef = drawInsPoint;
					break;

				case Alignment.Bottom:
					alignPointRef = drawingAABB.LowerLeft;
					break;

				case Alignment.Vertical:
					alignPointRef = drawingAABB.LowerLeft;
					break;

				case Alignment.Horizontal:
					alignPointRef = drawingAABB.UpperRight;
					break;
			}
			return alignPointRef;
		}

		/// <summary>
		/// Moves the first view onto the pick point held in _AlignPointRef, using the AlignView
		/// formulas without spacing. For Vertical and Horizontal it then advances the reference to
		/// the view's new edge. Modify runs between SBLInputHandler, which writes a temporary
		/// settings file, and SBLHousekeeping, which restores it, so the two stay paired around
		/// Modify. If the file step fails the view is not moved, and true is still returned.
		/// </summary>
		protected bool InitPickerPoint(Alignment AlignMethod, View CurrentView)
		{
			double space;
			double width;
			bool RetValue = true;
			bool returnData;
			
			returnData = SBLInputHandler();

			// Runs at most once; the loop only lets a failed file step skip the body.
			while ( returnData )
			{
				switch ( AlignMethod )
				{
					case Alignment.Left:
						// Alignment to left		
						space = CurrentView.Origin.Y;
						width = CurrentView.Origin.X - CurrentView.GetAxisAlignedBoundingBox().UpperLeft.X;
						CurrentView.Origin.Y = space;
						CurrentView.Origin.X = _AlignPointRef.X + width;
						break;
		
					case Alignment.Center:
						// Alignment to center	
						space = CurrentView.Origin.Y;
						width = CurrentView.Origin.X - CurrentView.GetAxisAlignedBoundingBox().UpperLeft.X;
						CurrentView.Origin.Y = space;
						CurrentView.Origin.X = _AlignPointRef.X + (_Width -CurrentView.Width)/2.0 + width;
						break;

					case Alignment.Right: 
						// Alignment to right
						space = CurrentView.Origin.Y;
						width = CurrentView.Origin.X - CurrentView.GetAxisAlignedBoundingBox().UpperLeft.X;
						CurrentView.Origin.Y = space;
						CurrentView.Origin.X = _AlignPointRef.X - CurrentView.Width + _Width + width;
						break;

					case Alignment.Top:
						// Alignment to top	
						width = CurrentView.Origin.X;
						space = CurrentView.Origin.Y - CurrentView.GetAxisAlignedBoundingBox().UpperLeft.Y;
						CurrentView.Origin.X = width;
						CurrentView.Origin.Y = _AlignPointRef.Y + space;
						break;

					case Alignment.Middle:
						// Alignment to middle
						width = CurrentView.Origin.X;
						space = CurrentView.Origin.Y - CurrentView.GetAxisAlignedBoundingBox().LowerLeft.Y;
						CurrentView.Origin.X = width;
						CurrentView.Origin.Y = _AlignPointRef.Y + (_Height - CurrentView.Height)/2.0 + space;
						break;

					case Alignment.Bottom:
						// Alignment to bottom	
						width = CurrentView.Origin.X;
						space = CurrentView.Origin.Y - CurrentView.GetAxisAlignedBoundingBox().LowerLeft.Y;
						CurrentView.Origin.X = width;
						CurrentView.Origin.Y = _AlignPointRef.Y + space;
						break;
		
					case Alignment.Vertical:
						// Vertical Alignment
						width = CurrentView.Origin.X;
						space = CurrentView.Origin.Y - CurrentView.GetAxisAlignedBoundingBox().LowerLeft.Y;
						CurrentView.Origin.X = width;
						// The top edge goes to the pick Y, and the reference then moves to the
						// bottom edge for the next view.
						CurrentView.Origin.Y = _AlignPointRef.Y - CurrentView.Height + space;
						_AlignPointRef.Y = CurrentView.GetAxisAlignedBoundingBox().LowerLeft.Y;
						break;

					case Alignment.Horizontal:
						// Horizontal Alignment	
						space = CurrentView.Origin.Y;
						width = CurrentView.Origin.X - CurrentView.GetAxisAlignedBoundingBox().LowerRight.X;
						CurrentView.Origin.Y = space;
						// The left edge goes to the pick X, and the reference then moves to the
						// right edge.
						CurrentView.Origin.X = _AlignPointRef.X + CurrentView.Width + width;
						_AlignPointRef.X = CurrentView.GetAxisAlignedBoundingBox().LowerRight.X;
						break;
				}

				// Update the data in the database
				CurrentView.Modify();

				// Restore the original file..
				SBLHousekeeping();
			    break;
			}
			
			return RetValue;
		}
		
		/// <summary>
		/// Moves the first text, mark or symbol onto the pick point, using the edge rules of
		/// AlignMarkGridText without spacing. For Vertical and Horizontal the reference then moves
		/// to the object's lower-left or upper-right. No settings file is written here, the loop
		/// body runs once, and the result is always true.
		/// </summary>
		protected bool InitPickerPoint(Alignment AlignMethod, DrawingObject DrawingObj)
		{
			bool returnData;
			
			returnData = true;
			Text drawText				= null;	// text object
			MarkBase  drawMark			= null;	// mark object
			Symbol drawSymbol			= null;	// symbol object
			
			while ( returnData )
			{
				RectangleBoundingBox drawingAABB	= null;	// drawing Object AABB
				Tekla.Structures.Geometry3d.Point	drawInspoint	= null;	// Objects InsertionPoint
			
				// Convert to text object to get extended properties
				if ( DrawingObj is Text )
				{
					drawText = DrawingObj as Text;
					drawingAABB = drawText.GetAxisAlignedBoundingBox();
					drawInspoint = drawText.InsertionPoint;
				}
				else if ( DrawingObj is MarkBase )	// mark object
				{
					drawMark = DrawingObj as MarkBase;
					drawingAABB = drawMark.GetAxisAlignedBoundingBox();
					drawInspoint = drawMark.InsertionPoint;
				}
				else if (DrawingObj is Symbol)
				{
					drawSymbol = DrawingObj as Symbol;
					drawingAABB = drawSymbol.GetAxisAlignedBoundingBox();
					drawInspoint = drawSymbol.InsertionPoint;
				}

				switch ( AlignMethod )
				{
					case Alignment.Left:
						_CurWidth = drawInspoint.X - drawingAABB.UpperLeft.X;
						drawInspoint.X = _AlignPointRef.X + _CurWidth;
						break;

					case Alignment.Center:
						drawInspoint.X = _AlignPointRef.X;
						break;

					case Alignment.Right:
						_CurWidth = drawingAABB.UpperRight.X - drawInspoint.X;
						drawInspoint.X = _AlignPointRef.X - _CurWidth;
						break;

					case Alignment.Top:		
						_CurWidth = drawingAABB.UpperLeft.Y - drawInspoint.Y;
						drawInspoint.Y = _AlignPointRef.Y - _CurWidth; // for swapping
						break;

					case Alignment.Middle:
						drawInspoint.Y = _AlignPointRef.Y;
						break;

					case Alignment.Bottom:		
						_CurWidth = drawingAABB.LowerLeft.Y - drawInspoint.Y;
						drawInspoint.Y = _AlignPointRef.Y - _CurWidth;
						break;

					case Alignment.Vertical:		
						_CurWidth = drawingAABB.LowerLeft.Y - drawInspoint.Y;
						// Example: box bottom 40, insertion Y 50 and pick Y 300 give insertion Y
						// 290.
						drawInspoint.Y = _AlignPointRef.Y + _CurWidth;
						
						if ( drawText != null )
						{
							_AlignPointRef = drawText.GetAxisAlignedBoundingBox().LowerLeft;
						}
						else if ( drawMark != null)
						{
							_AlignPointRef = drawMark.GetAxisAlignedBoundingBox().LowerLeft;
						}
						else if ( drawSymbol != null )
						{
							_AlignPointRef = drawSymbol.GetAxisAlignedBoundingBox().LowerLeft;
						}
						break;

					case Alignment.Horizontal:
						_CurWidth = drawingAABB.UpperRight.X - drawInspoint.X;
						drawInspoint.X = _AlignPointRef.X + _CurWidth;
						if ( drawText != null )
						{
							_AlignPointRef = drawText.GetAxisAlignedBoundingBox().UpperRight;
						}
						else if ( drawMark != null )
						{
							_AlignPointRef = drawMark.GetAxisAlignedBoundingBox().UpperRight;
						}
						else if ( drawSymbol != null )
						{
							_AlignPointRef = drawSymbol.GetAxisAlignedBoundingBox().UpperRight;
						}
						break;
				}

				// Update the data in the database
				DrawingObj.Modify();
				break;
			}

			return returnData;
		}

		/// <summary>
		/// Backs up the model's settings file and writes a temporary one.
		/// </summary>
		/// <returns></returns>
		private bool SBLInputHandler()
		{
			bool returnData = true;
			StreamWriter sbl_milli = null;
			string sblPathAndName = GetPathToModelAttributesDirectory();

			try
			{
				FileInfo sbl_millim_info = new FileInfo(sblPathAndName + StringResources.GetStringResource(34602));

				if ( sbl_millim_info.Exists )
				{
					// Overwrites any backup left from an earlier run.
					sbl_millim_info.CopyTo(sblPathAndName + StringResources.GetStringResource(34583), true);

					// CreateText overwrites the existing file, so the backup copy above has to
					// come first.
					sbl_milli = sbl_millim_info.CreateText();
					sbl_milli.WriteLine(StringResources.GetStringResource(34680));
					sbl_milli.WriteLine(StringResources.GetStringResource(34647));
					sbl_milli.WriteLine(StringResources.GetStringResource(34743));
					_SBLFileCreated = false;
				}
				else
				{
					sbl_milli = sbl_millim_info.CreateText();
					sbl_milli.WriteLine(StringResources.GetStringResource(34680));
					sbl_milli.WriteLine(StringResources.GetStringResource(34647));
					sbl_milli.WriteLine(StringResources.GetStringResource(34743));
					_SBLFileCreated = true;
				}
			}	// end of try
			catch
			{
				returnData = false;
			}
			finally
			{
				if ( sbl_milli != null )
				{
					sbl_milli.Flush();
					sbl_milli.Close();
				}
			}

			return returnData;
		}

		/// <summary>
		/// Restores the model's settings file.
		/// </summary>
		private void SBLHousekeeping()
		{
			string sblPathAndName = GetPathToModelAttributesDirectory();
			
			try
			{
				if ( _SBLFileCreated )
				{
					File.Delete(sblPathAndName + StringResources.GetStringResource(34602));
				}
				else	// copy the backup back and delete it
				{
					FileInfo sbl_backup_file = new FileInfo(sblPathAndName + StringResources.GetStringResource(34583));
					// Without a backup file, nothing is restored.
					if ( sbl_backup_file.Exists )
					{
						sbl_backup_file.CopyTo(sblPathAndName + StringResources.GetStringResource(34602), true);
						sbl_backup_file.Delete();
					}
				}
			}
			catch( Exception )
			{
			}
		}

        /// <summary>
        /// Gets the Model location path.
        /// </summary>
        /// <returns>Returns the path where the ModelInfo Path Info get.</returns>
        public string GetPathToModelAttributesDirectory()
        {
            string PathToModelAttributesDirectory = "";
            try
            {
                Tekla.Structures.Model.Model ThisModel = new Tekla.Structures.Model.Model();
                PathToModelAttributesDirectory = ThisModel.GetInfo().ModelPath + StringResources.GetStringResource(34716);
            }
            catch (Exception)
            {
                PathToModelAttributesDirectory = "";
            }
            return PathToModelAttributesDirectory;
        }
		#endregion
	}
}
