/*
 * Holds the main window's shared state: static paths worked out by the constructor, the last map
 * and documentation folders, the stored window size, the handoff tag, the zoom factor and the
 * project file name. The setters of ZOOMFACTOR and projectfile raise property-change notices, and
 * a new projectfile also refreshes Headerline. The simulation name and instance lists are filled
 * when a simulation context menu opens, and that menu's item handlers read them afterwards.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Media.Effects;
using System.Windows.Forms;

namespace InterconnectMapper
{
	public partial class MainWindow
	{
		// hardwired directory-names and file-names
		#region hardcodings

        // used for initializing the (first) MainWindow (size) 
        private static double SIZE_X = 800;
        /// <summary>
        /// Both defaults are replaced by the stored size in the constructor, and
        /// MainWindow_SizeChanged keeps them in step with the window afterwards.
        /// </summary>
        private static double SIZE_Y = 500;

        #endregion

        #region struct_for_knowing_the_windows_intern_pathes
        public static string PackageExtraction_path { get; set; }
        public static string Exe_path { get; set; } = "";
        public static string User_path_load { get; set; } = "";
        public static string User_path_save { get; set; } = "";
        public static string User_path_temp { get; set; } = "";
        #endregion

        #region struct_for_knowing_hardcoded_constants_at_runtime
        private static bool doc_executable_exists = false;

        public static string path_MapSave { get; set; } = "";
        public static string path_DocSave { get; set; } = "";

        public string SW_Handoff { get; set; } = "unknown";
        #endregion

        #region Tabs
        private double ZOOMFACTOR_ = 0.95;
        public double ZOOMFACTOR
        {
            get
            {
                return ZOOMFACTOR_;
            }
            set
            {
                ZOOMFACTOR_ = value;
                OnPropertyChanged("ZOOMFACTOR");
            }
        }
        private bool fZoomLoaded_okayToStore { get; set; }
        /// <summary>
        /// Set in MainWindow_loaded; window-size changes are written to the settings only after
        /// that.
        /// </summary>
        private bool fWindowLoaded_okayToStoreSize;

        private string projectfile_ = "";
        private string projectfile
        {
            get
            {
                return projectfile_;
            }
            set
            {
                projectfile_ = value;
                // Headerline is computed from projectfile, so its change is raised here.
                OnPropertyChanged("Headerline");
            }
        }
        #endregion

        #region remove  " - unlicensed version of "
        public string Headerline
        {
            get
            {
                return "Interconnect Mapper  " + projectfile;
            }
        }
        public bool Visu_Data
        {
            get
            {
                return true;
            }
        }
        #endregion

        // simulation names & simulation instances
        private List<string> simuNames = new List<string>();
        /// <summary>
        /// Both lists are replaced each time a simulation context menu opens, and the menu-item
        /// handlers index into them.
        /// </summary>
        private List<string> simuInstances = new List<string>();

        /// <summary>
        /// The program's resources; a key without an entry gives null.
        /// </summary>
        public static System.Resources.ResourceManager res = strings.ResourceManager;

        public static plant Plant
        {
            get
            {
                return plant.Instance;
            }
        }
    }
}
