/*
 * Runs the main window of the mapping tool. The constructor works out the temp, executable and
 * ProgramData paths, reads the handoff tag and the licence, restores zoom, size and dialog folders
 * from the application settings, creates the folders and initialises Plant. It then wires the
 * selector, editor and list callbacks and sets the window as its own DataContext. Menu handlers
 * load, save, transfer, check and export the project held by Plant, and several of them refuse to
 * act while member ids are duplicated or no licence is active. The selector callbacks receive
 * string commands with dynamic data and keep Plant's active sender, active receiver and active
 * receive block in step with the editors and lists, which are redrawn after each change. A
 * five-second timer pings members while connecting is on.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.ComponentModel;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using System.Linq;

namespace InterconnectMapper
{
	public partial class MainWindow : Window, INotifyPropertyChanged
	{
        #region mainwindow designtime
        /// <summary>
        /// Starts as true and is replaced by License.VerifyLicense in the constructor; the
        /// transfer, GUID-check and map commands run only while it is true.
        /// </summary>
        public bool isLicensed { get; set; } = true;
        public bool isLicensed_not {
            get {
                return !isLicensed;
            }
        }
        /// <summary>
        /// Collapsed when licensed and Visible otherwise; it is read from isLicensed each time it
        /// is asked for and raises no change notice of its own.
        /// </summary>
        public Visibility LicenseVisibility {
            get {
                return isLicensed ? Visibility.Collapsed : Visibility.Visible;
            }
        }
        #endregion

        #region connecting
        private bool connect_;
        /// <summary>
        /// While true, each timer tick pings the members; while false, each tick marks every member
        /// as not pingable. ConnectButton_Clicked toggles it.
        /// </summary>
        public bool ConnectActive {
            get {
                return connect_;
            }
            set {
                connect_ = value;
                OnPropertyChanged("ConnectActive");
            }
        }
        #endregion

        public MainWindow() {
            // InitializeComponent comes first, because the named controls used below, such as the
            // selectors, editors and lists, exist only after it has run.
            InitializeComponent();

            // calculate pathes
            PackageExtraction_path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), @"Packages_INM");
            // directory, where to find Mapper.exe
            Exe_path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // user directories in ProgramData
            User_path_load = System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "INM_V02",
                "NGVA_V04_02",
                "Load");
            // The load, save and temp folders share one parent under the common application data
            // folder and differ only in their last name.
            User_path_save = System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "INM_V02",
                "NGVA_V04_02",
                "Save");
            User_path_temp = System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "INM_V02",
                "NGVA_V04_02",
                @"temp");

            // calculate location of doc executable
            doc_executable_exists = false;

            // get SW handoff tag
            string handoff_hint_path = System.IO.Path.Combine(Exe_path, @"Handoff.csv");
            // The first line of Handoff.csv beside the executable, trimmed, becomes SW_Handoff,
            // which the info window shows; without the file it stays "unknown". If the file is
            // empty, ReadLine returns null and Trim on it throws.
            if (File.Exists(handoff_hint_path))
            {
                StreamReader file = new StreamReader(File.OpenRead(handoff_hint_path));
                SW_Handoff = file.ReadLine().Trim();
                file.Close();
            }

            // The check replaces the default true, so from here on the licence-gated menus follow
            // its result.
            isLicensed = License.VerifyLicense();

            // restore stored settings
            ZOOMFACTOR = (double)InterconnectMapper.Properties.Settings.Default["ZOOMFACTOR"];
            // The flag is raised only after the stored zoom is in ZOOMFACTOR, so
            // ScaleSlider_ValueChanged writes nothing back before this point. The casts throw if a
            // setting holds a value of another type.
            fZoomLoaded_okayToStore = true;
            // The stored size is only held in SIZE_X and SIZE_Y here; MainWindow_loaded applies it
            // to the window.
            SIZE_X = (double)InterconnectMapper.Properties.Settings.Default["WindowSize_X"];
            SIZE_Y = (double)InterconnectMapper.Properties.Settings.Default["WindowSize_Y"];
            // The last map and documentation folders preset the folder and save dialogs, and each
            // is written back whenever its dialog confirms a choice.
            path_MapSave = (string)InterconnectMapper.Properties.Settings.Default["path_MapSave"];
            path_DocSave = (string)InterconnectMapper.Properties.Settings.Default["path_DocSave"];

            // make directories in user ProgramData
            Directory.CreateDirectory(User_path_load);
            // Like the call above, CreateDirectory does nothing for a folder that already exists,
            // so these calls are harmless at every start; the GUID check later writes its temp
            // copies into User_path_temp.
            Directory.CreateDirectory(User_path_save);
            Directory.CreateDirectory(User_path_temp);

            // Plant.Init runs once the paths, settings and folders above are in place.
            Plant.Init();

            // set member selectors
            Send_Memberselector.Callback_from_list = CallbackFunctionFromSendMemberSelectorList;
            // Each selector reports user actions by calling back with a command string and up to
            // two dynamic values; the handlers below switch on that string.
            Receive_Memberselector.Callback_from_list = CallbackFunctionFromReceiveMemberSelectorList;
            Receiveblock_Memberselector.Callback_from_list = CallbackFunctionFromReceiveblockSelectorList;
            Visu_Memberselector.Callback_from_list = CallbackFunctionFromVisuMemberSelectorList;

            // set sender list
            editorSENDER.Callback_from_editor = Action_from_SENDER_editor;
            // Editor actions are forwarded to the matching list, and list events such as errors
            // found or a selection come back to the editor through Action_from_SENDER_list.
            listSENDER.Callback_from_list = Action_from_SENDER_list;

            // set receiver list
            editorRECEIVER.Callback_from_editor = Action_from_RECEIVER_editor;
            // The receiver pair is wired the same way; its list also reports drops of dragged
            // sender data.
            listRECEIVER.Callback_from_list = Action_from_RECEIVER_list;

            // cyclic ping of the members
            System.Windows.Threading.DispatcherTimer pingtimer = new System.Windows.Threading.DispatcherTimer {
                Interval = new TimeSpan(0, 0, 0, 5, 0)
            };
            // DispatcherTimer ticks on the UI thread, so PingTimer_Tick can reach Plant and the
            // members without switching threads; the interval is five seconds.
            pingtimer.Tick += PingTimer_Tick;
            pingtimer.Start();

            // With the window as its own DataContext, bindings resolve against its properties, and
            // OnPropertyChanged raises the change notices for them.
            this.DataContext = this;
        }

        #region ping
        /// <summary>
        /// Called every five seconds. With connecting on, Plant pings all members; with it off,
        /// every member's Pingable is cleared again on each tick.
        /// </summary>
        private void PingTimer_Tick(object sender, EventArgs e)
        {
            if (ConnectActive)
            {
                Plant.PingMembers();
                return;
            }
            foreach (Member a in Plant.Members)
            {
                a.Pingable = false;
            }
        }
        #endregion
    
		// info menu
        #region infomenu
        private void Infomenu_Aboutme_click(object sender, RoutedEventArgs e) {
            // Version is fixed text; the handoff tag and licence state are the values gathered in
            // the constructor.
            Window_Info info = new Window_Info {
                Version = "1.0",
                Handoff = SW_Handoff,
                LicensingAvailable = true,
                IsLicensed = isLicensed
            };
            info.ShowDialog();
        }
        #endregion

        #region licensemenu
        private void Licensemenu_click(object sender, RoutedEventArgs e) {
            // CreateLicense is given the window's native handle wrapped in a Windows Forms
            // NativeWindow, and its result replaces isLicensed.
            System.Windows.Forms.NativeWindow owner = new System.Windows.Forms.NativeWindow();
            System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(this);
            owner.AssignHandle(helper.Handle);
            isLicensed = License.CreateLicense(owner);
        }
        #endregion

        // help menu
        #region help menu

		#region helpmenu
		private void Helpmenu_click(object sender, RoutedEventArgs e)
        {
            if (doc_executable_exists == false)
            {
                // The help file is looked up next to the executable, in Exe_path.
                string docpath = System.IO.Path.Combine(Exe_path, @"help.chm");
                System.Windows.Forms.Help.ShowHelp(null, docpath);
 			}
            else {
                string docpath = @"c:\work\NGVA\Tools\Mapper_InterconnectionMap\help.chm";
                if (File.Exists(docpath))
                {
                    System.Windows.Forms.Help.ShowHelp(null, docpath);
                }
            }
        }
        #endregion

        #endregion

        // file menu
        #region filemenu

        #region openproject
        private void OpenprojectMenu_click(object sender, RoutedEventArgs e) {

            // show configfile...
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog {
                Filter = "Files (*.intmap)|*.intmap|All Files (*.*)|*.*",
                FilterIndex = 1,
                RestoreDirectory = true
            };
            // Only a confirmed dialog changes anything. projectfile is set before loading, which
            // also updates Headerline, and after the load all four member selectors are refreshed
            // so they show the new members.
            if (dlg.ShowDialog() == true) {
                projectfile = dlg.FileName;
                Plant.LoadProject(projectfile);
                Send_Memberselector.Refresh();
                Receive_Memberselector.Refresh();
                Receiveblock_Memberselector.Refresh();
                Visu_Memberselector.Refresh();
            }
        }
        #endregion

        #region saveproject
        private void SaveprojectMenu_click(object sender, RoutedEventArgs e) {
            // Saving is refused while two or more members share an id; this is checked before the
            // file name is.
            if (Plant.Has_DoubleId) {
                MessageBox.Show ( "More than one member have the same id! " +
                                  "Save refused!",
								  @"SAVE project store", MessageBoxButton.OK);
                return;
            }
            // An empty projectfile means no file has been opened or saved under a name yet; in
            // that case nothing is written.
            if (projectfile != "") {
                Plant.SaveProject(projectfile);
            }
            else {
                MessageBox.Show ( "Cannot save unnamed project! " +
                                  "Use \"save project as\" first.",
                                  @"SAVE project store", MessageBoxButton.OK);
            }
        }
        #endregion

        #region saveproject as
        private void SaveprojectasMenu_click(object sender, RoutedEventArgs e) {
            // The same duplicate-id rule applies as for plain save, and it is checked before the
            // dialog opens.
            if (Plant.Has_DoubleId) {
                MessageBox.Show ( "More than one member have the same id! " +
                                  "Save refused!",
								  @"SAVE project store", MessageBoxButton.OK);
                return;
            }
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog {
                Filter = "Files (*.intmap)|*.intmap|All Files (*.*)|*.*",
                FilterIndex = 1,
                RestoreDirectory = true
            };
            if (dlg.ShowDialog() == true) {
                // The chosen name becomes the project file for later plain saves and for the
                // header line, and it is set before the save runs.
                projectfile = dlg.FileName;
                Plant.SaveProject(dlg.FileName);
            }
        }
        #endregion

        #region restart
        /// <summary>
        /// Yes starts a new instance of the running executable and then shuts this one down;
        /// unsaved member settings are not saved first.
        /// </summary>
        private void RestartMenu_click(object sender, RoutedEventArgs e) {
            // ask: "most serious question"
            MessageBoxResult result = MessageBox.Show(
                "Do you really want to restart?" + Environment.NewLine + 
                "If the Member settings are not saved, changes will be lost",
                @"SAVE project store", MessageBoxButton.YesNo);

            // do it or forget it
            if (result == MessageBoxResult.Yes)
            {
				Process.Start(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
                System.Windows.Application.Current.Shutdown();
            }
        }
        #endregion

        #region transfer via ethernet
        /// <summary>
        /// Transfer needs an active licence and distinct member ids, checked in that order.
        /// </summary>
        private void ChecknTransferviaEthernetMenu_click(object sender, RoutedEventArgs e) {
            if (isLicensed) {
                if (Plant.Has_DoubleId) {
                    MessageBox.Show ( "More than one member have the same id! " +
                                      "Transfer refused!",
                                      @"TRANSFER members", MessageBoxButton.OK);
                    return;
                }
                Plant.Transfer();
            }
            else {
                MessageBox.Show("Please activate licensing first!",
                                  @"TRANSFER members", MessageBoxButton.OK);
            }
        }
        #endregion

        #region check GUIDs of members
        /// <summary>
        /// Builds one result line per member. File members are checked from their folder, ftp
        /// members from files downloaded into User_path_temp, and simulation members from the model
        /// list of the simulation service. Any other member reports that no check is possible, and
        /// all lines are shown together in one message box.
        /// </summary>
        private void CheckGUIDsMenu_click(object sender, RoutedEventArgs e) {
            if (isLicensed) {
                List<string> results = new List<string>();
                foreach (Member m in Plant.Members)
                {
                    // The temp copies are named by member id, so member 3 gives Member_3send.guid
                    // and Member_3receive.guid.
                    string sendfile = System.IO.Path.Combine(User_path_temp, "Member_" + m.Id.ToString() + "send.guid");
                    string receivefile = System.IO.Path.Combine(User_path_temp, "Member_" + m.Id.ToString() + "receive.guid");
                    // Copies from an earlier check are removed, so a file that cannot be had now
                    // is reported as not ok.
                    File.Delete(sendfile);
                    File.Delete(receivefile);
                    if (m.Is_file)
                    {
                        // For file members, IP_address holds a folder path; a GUID file missing
                        // there is not copied.
                        string sendsource = System.IO.Path.Combine(m.IP_address, "send.guid");
                        string receivesource = System.IO.Path.Combine(m.IP_address, "receive.guid");
                        if (File.Exists(sendsource))
                            File.Copy(sendsource, sendfile, true);
                        if (File.Exists(receivesource))
                            File.Copy(receivesource, receivefile, true);
                        string diagnosis;
                        Helpers.DiagnoseGUIDs(sendfile, receivefile, Plant.ActiveGUID, out diagnosis);
                        results.Add("Member " + m.Id.ToString() + ": " + diagnosis);
                    }
                    else if (m.Is_ftp)
                    {
                        string diagnosis, error;
                        // Both downloads land in the same temp names as in the file case, so
                        // DiagnoseGUIDs always reads the local copies.
                        Uploader.DownloadFile(m.IP_address, -1, "/", "send.guid", sendfile, m.Login, m.Password, out error);
                        Uploader.DownloadFile(m.IP_address, -1, "/", "receive.guid", receivefile, m.Login, m.Password, out error);
                        Helpers.DiagnoseGUIDs(sendfile, receivefile, Plant.ActiveGUID, out diagnosis);
                        results.Add("Member " + m.Id.ToString() + ": " + diagnosis);
                    }
                    else if (m.Is_simu)
                    {
                        // This text is reported when SimuName is empty, the service gives no list,
                        // the model is unknown or the instance is not listed.
                        string diagnosis = "simulation model not found";
                        Dictionary<string, Dictionary<string, Dictionary<string, string>>> models;
                        List<string> names, instances;
                        // Judged by the lookups below, models maps a model name to its instances,
                        // and each instance to its GUID entries keyed by file name.
                        Uploader.ModelsInSimu_Web(m.IP_address, "", out names, out instances, out models);
                        if (!string.IsNullOrEmpty(m.SimuName) && models != null && models.ContainsKey(m.SimuName))
                        {
                            Dictionary<string, Dictionary<string, string>> model = models[m.SimuName];
                            // Only the text before the first colon names the instance, so
                            // "inst2:5" looks up "inst2"; text without a colon is used whole.
                            string[] parts = m.SimuInstance.Split(new char[] { ':' });
                            if (parts.Length != 0)
                            {
                                string instance = parts[0];
                                if (model.ContainsKey(instance))
                                {
                                    Dictionary<string, string> guids = model[instance];
                                    // Both keys must be in the instance's entry; a missing key
                                    // throws KeyNotFoundException.
                                    string receiveguid = guids["receive.guid"];
                                    // A GUID is ok only when it equals Plant.ActiveGUID exactly,
                                    // compared as strings.
                                    bool send_ok = guids["send.guid"] == Plant.ActiveGUID;
                                    bool receive_ok = receiveguid == Plant.ActiveGUID;
                                    diagnosis = "send GUID " + (send_ok ? "ok" : "not ok") + ", receive GUID " + (receive_ok ? "ok" : "not ok");
                                }
                            }
                        }
                        results.Add("Member " + m.Id.ToString() + ": " + diagnosis);
                    }
                    else
                    {
                        results.Add("Member " + m.Id.ToString() + ": no check possible");
                    }
                }
                // Lines are joined with CRLF; with no members, the message box shows empty text.
                string text = "";
                foreach (string line in results)
                {
                    text = text + line + "\r\n";
                }
                MessageBox.Show(text, @"GUID check", MessageBoxButton.OK);
            }
            else {
                MessageBox.Show("Please activate licensing first!",
                                  @"TRANSFER members", MessageBoxButton.OK);
            }
        }
        #endregion

        #region create map menu
        private void CreateMapMenu_click(object sender, RoutedEventArgs e) {
            // Map creation needs the licence and distinct ids. The project is saved first when it
            // has a name; without a name the message is shown, but map creation still goes on.
            if (isLicensed) {
                if (Plant.Has_DoubleId) {
                    MessageBox.Show ( "More than one member have the same id! " +
                                      "Transfer refused!",
                                      @"TRANSFER members", MessageBoxButton.OK);
                    return;
                }
                if (projectfile != "") {
                    Plant.SaveProject(projectfile);
                }
                else {
                    MessageBox.Show ( "Cannot save unnamed project! " +
                                      "Use \"save project as\" first.",
                                      @"SAVE project store", MessageBoxButton.OK);
                }
                // The dialog starts in the last map folder. The chosen folder is stored in the
                // settings at once, even if creation is then refused below.
                System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog {
                    SelectedPath = path_MapSave
                };
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    path_MapSave = dlg.SelectedPath;
                    InterconnectMapper.Properties.Settings.Default["path_MapSave"] = path_MapSave;
                    InterconnectMapper.Properties.Settings.Default.Save();

                    // Only the folder's direct files and direct subfolders count as content.
                    DirectoryInfo di = new DirectoryInfo(path_MapSave);
                    FileInfo[] files = di.GetFiles();
                    string[] dirs = Directory.GetDirectories(path_MapSave);
                    if (files.Length != 0 || dirs.Length != 0) {
                        MessageBoxResult result = MessageBox.Show(
                            "The selected folder is not empty." + Environment.NewLine +
                            "Delete its files and generated subfolders?",
                            @"CREATE map", MessageBoxButton.YesNo);
                        // With Yes, every direct file is deleted, but only subfolders whose names
                        // start with SCP_ are removed, together with their content; that is the
                        // prefix handed to CreateMapSCPs, so other subfolders stay. No ends the
                        // command.
                        if (result == MessageBoxResult.Yes) {
                            foreach (FileInfo f in files) {
                                f.Delete();
                            }
                            foreach (string d in dirs) {
                                if (System.IO.Path.GetFileName(d).StartsWith("SCP_")) {
                                    Directory.Delete(d, true);
                                }
                            }
                        }
                        else {
                            MessageBox.Show("Map creation refused!",
                                              @"TRANSFER members", MessageBoxButton.OK);
                            return;
                        }
                    }
                    // The maps are written into the chosen folder; Exe_path, User_path_temp and
                    // the doc flag are passed through as they are.
                    Plant.CreateMapSCPs(path_MapSave, Exe_path, User_path_temp, doc_executable_exists, "SCP_");
                }
            }
            else {
                MessageBox.Show("Please activate licensing first!",
                                  @"TRANSFER members", MessageBoxButton.OK);
            }
        }
        #endregion

        #region create documentation menu
        /// <summary>
        /// Unlike the map and transfer commands, documentation has no licence or duplicate-id
        /// check. The dialog opens in the last documentation folder.
        /// </summary>
        private void CreatedocumentationMenu_click(object sender, RoutedEventArgs e) {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog {
                Filter = "Files (*.csv)|*.csv|All Files (*.*)|*.*",
                FilterIndex = 1,
                RestoreDirectory = true,
				InitialDirectory = path_DocSave
            };
            if (dlg.ShowDialog() == true) {
                // Only the folder of the chosen file is remembered, so D:\out\map.csv stores
                // D:\out, and it is saved to the settings before the file is written.
                path_DocSave = System.IO.Path.GetDirectoryName(dlg.FileName);
                InterconnectMapper.Properties.Settings.Default["path_DocSave"] = path_DocSave;
                InterconnectMapper.Properties.Settings.Default.Save();
                Plant.CreateDocu(dlg.FileName);
            }
        }
        #endregion

        #region exit
        private void ExitMenu_click(object sender, RoutedEventArgs e) {
            // Shuts the application down without a save prompt.
            Application.Current.Shutdown();
        }
        #endregion
        #endregion

        // main programm
        #region main work

        #region window init
        private void MainWindow_loaded(object sender, RoutedEventArgs e)
        {
            // The stored size is applied first and saving is enabled afterwards;
            // MainWindow_SizeChanged stores sizes only once the flag is set, so size changes
            // before loading are never written.
            this.Width = SIZE_X;
            this.Height = SIZE_Y;
			fWindowLoaded_okayToStoreSize = true;
		}
		private void MainWindow_Closing(object sender, CancelEventArgs e)
		{
		}
		/// <summary>
		/// Both lists get the height left after an allowance, with a floor at the threshold, and
		/// both values scale with ZOOMFACTOR. With ZOOMFACTOR 1 and a new height of 1000, each list
		/// gets 1000 - 670 = 330; at a height of 800, which is below 840, each gets the floor 840 -
		/// 670 = 170.
		/// </summary>
		private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e){
				var h = e.NewSize.Height;
			double threshold = 840 * ZOOMFACTOR;
			double allowance = 670 * ZOOMFACTOR;
			if (h > threshold) {
                listSENDER.theView.Height = h - allowance;
                listRECEIVER.theView.Height = h - allowance;
            }
            else {
                listSENDER.theView.Height = threshold - allowance;
                listRECEIVER.theView.Height = threshold - allowance;
            }

            // save this window-size setting when window is loaded
            if (fWindowLoaded_okayToStoreSize)
            {
                // Width and height are compared with the last stored values, and the settings are
                // saved once, even when both changed.
                bool mod = false;
                if (this.Width != SIZE_X)
                {
                    SIZE_X = this.Width;
					InterconnectMapper.Properties.Settings.Default["WindowSize_X"] = SIZE_X;
					mod = true;
				}
                if (this.Height != SIZE_Y)
                {
                    SIZE_Y = this.Height;
					InterconnectMapper.Properties.Settings.Default["WindowSize_Y"] = SIZE_Y;
					mod = true;
                }
                if (mod)
                {
					InterconnectMapper.Properties.Settings.Default.Save();
				}
			}
		}
		#endregion

        #region zooming & scrolling
        /// <summary>
        /// Ctrl with the wheel changes ZOOMFACTOR by 0.03 per event, upward for a forward turn, so
        /// 0.95 becomes 0.98. Without Ctrl, the ScrollViewer scrolls by the raw delta: a forward
        /// notch of 120 moves the offset up by 120, and marking the event handled stops the default
        /// scrolling from running as well.
        /// </summary>
        private void Scroller_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Ctrl + wheel zooms, wheel alone scrolls
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                ZOOMFACTOR = ZOOMFACTOR + (e.Delta > 0 ? 0.03 : -0.03);
                return;
            }
            ScrollViewer sv = sender as ScrollViewer;
            if (sv != null)
            {
                sv.ScrollToVerticalOffset(sv.VerticalOffset - e.Delta);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Writes ZOOMFACTOR, not the slider's new value, to the settings; nothing is written
        /// before the constructor raises fZoomLoaded_okayToStore.
        /// </summary>
        private void ScaleSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (fZoomLoaded_okayToStore)
            {
                InterconnectMapper.Properties.Settings.Default["ZOOMFACTOR"] = ZOOMFACTOR;
                InterconnectMapper.Properties.Settings.Default.Save();
            }
        }
        #endregion

		#region main programm file-tab

		/// <summary>
		/// Adding, removing, reordering and auto-numbering members are carried out by Plant or
		/// Helpers; the moves act on the position Plant reports as marked.
		/// </summary>
		private void FilemenuAddmember_click(object sender, RoutedEventArgs e)
        {
            Plant.Add();
        }
        private void FilemenuRemovemember_click(object sender, RoutedEventArgs e)
        {
            Plant.Remove();
        }
        private void FilemenuMoveupmember_click(object sender, RoutedEventArgs e)
        {
            Helpers.MoveMemberUp(Plant.Members, Plant.GetMarkedPosition());
        }
        private void FilemenuMovedownmember_click(object sender, RoutedEventArgs e)
        {
            Helpers.MoveMemberDown(Plant.Members, Plant.GetMarkedPosition());
        }
        private void FilemenuAutoIdmember_click(object sender, RoutedEventArgs e)
        {
            Plant.AutoIdMembers();
        }

		/// <summary>
		/// Copies the first member's Cycletime to every member, the first one included.
		/// </summary>
		private void FilemenuTest_click(object sender, RoutedEventArgs o)
        {
            foreach (Member a in Plant.Members)
            {
                a.Cycletime = ((Member)Plant.Members[0]).Cycletime;
            }
        }

        /// <summary>
        /// Copies the first member's Comment to every member in the same way.
        /// </summary>
        private void FilemenuTest2_click(object sender, RoutedEventArgs o)
        {
            foreach (Member a in Plant.Members)
            {
                a.Comment = ((Member)Plant.Members[0]).Comment;
            }
        }

        /// <summary>
        /// Flips connecting; the next timer tick then pings the members or clears their Pingable.
        /// </summary>
        private void ConnectButton_Clicked(object sender, RoutedEventArgs e)
        {
            this.ConnectActive = !this.ConnectActive;
        }

        /// <summary>
        /// Both branches hash the new login password and store it. When logged in, each member's
        /// Password is captured first and written back afterwards, so it is encrypted again under
        /// the new login password. Otherwise every member's Password is set to "x".
        /// </summary>
        private void FilemenuStoremembersettings_click(object sender, RoutedEventArgs o)
        {
            if (Plant.IsLoggedin)
            {
                // Passwords are captured by index, so the write-back loop relies on Members
                // keeping its order and count between the two loops.
                List<string> memberpasswords = new List<string>();
                for (int i = 0; i < Plant.Members.Count; i++)
                {
                    memberpasswords.Add(((Member)Plant.Members[i]).Password);
                }
                // The hash and Loginpassword change before the passwords are written back, which
                // is the order the summary describes.
                Plant.PasswordHash = Crypto.HashPassword(Plant.NewLoginpassword, "SALT_PLACEHOLDER");
                Plant.Loginpassword = Plant.NewLoginpassword;
                for (int i = 0; i < Plant.Members.Count; i++)
                {
                    ((Member)Plant.Members[i]).Password = memberpasswords[i];
                }
            }
            else
            {
                // The same hash step as above, but the old member passwords are never read.
                Plant.PasswordHash = Crypto.HashPassword(Plant.NewLoginpassword, "SALT_PLACEHOLDER");
                Plant.Loginpassword = Plant.NewLoginpassword;
                for (int i = 0; i < Plant.Members.Count; i++)
                {
                    ((Member)Plant.Members[i]).Password = "x";
                }
            }
        }
        #endregion

        #region main programm handsend-members tab
        /// <summary>
        /// Clicking a row makes that member the active sender; the editor's managers are rebuilt
        /// before the list is redrawn for it.
        /// </summary>
        private void HandsendmemberButtonClick(object sender, MouseButtonEventArgs e)
        {
            ListViewItem lvi = sender as ListViewItem;
            if (lvi != null)
            {
                Member item = lvi.DataContext as Member;
                Plant.MarkOne(item);
                Plant.activeMember_SENDER = item;
                editorSENDER.InitManagers();
                listSENDER.Redraw();
            }
        }
        #region request simas list for login-pw-fields
        /// <summary>
        /// Asks the simulation service at the member's IP_address for its models, and the result
        /// replaces simuNames and simuInstances, which the LoginFieldN_Menuclick handlers read
        /// later. Headers are filled from simuNames in order and the rest, up to index 19, get
        /// dashes; with 3 names and 20 items, items 0 to 2 show names and 3 to 19 show -----.
        /// </summary>
        private void LoginField_ContextMenuOpening(object sender, ContextMenuEventArgs e) {
            // see: http://stackoverflow.com/questions/31766738/how-to-show-dynamically-context-menu-on-clicking-for-wpf-textblock

            TextBox tb = sender as TextBox;
            if (tb == null)
                return;
            Member member = tb.DataContext as Member;
            if (member == null)
                return;

            ContextMenu cm = tb.ContextMenu;
            if(cm == null) {
                return;
            }

            int n = cm.Items.Count;
            Dictionary<string, Dictionary<string, Dictionary<string,string>>> target_models = null;

            Uploader.ModelsInSimu_Web(member.IP_address, "", out simuNames, out simuInstances, out target_models);

            // When no list comes back, the headers keep their text from the last opening.
            if (simuNames != null) {
                int i = 0;
                // Names beyond the item count are skipped, and an item that is not a MenuItem
                // stops the filling; because i is advanced before the cast, the dash loop then
                // starts after that item.
                foreach (string p in simuNames) {
                    if (i < n) {
                        MenuItem mi = cm.Items[i++] as MenuItem;
                        if (mi == null) {
                            break;
                        }
                        mi.Header = p;
                    }
                }
                for (; i < 20; i++) {
                    if (i < n) {
                        MenuItem mi = cm.Items[i] as MenuItem;
                        if (mi == null) {
                            break;
                        }
                       mi.Header = "-----";
                    }
                }
            }
        }

        /// <summary>
        /// The same service call is made with the member's SimuName, and the headers are filled by
        /// the same rules as the name menu.
        /// </summary>
        private void LoginSimuField_ContextMenuOpening(object sender, ContextMenuEventArgs e) {
            // see: http://stackoverflow.com/questions/31766738/how-to-show-dynamically-context-menu-on-clicking-for-wpf-textblock

            TextBox tb = sender as TextBox;
            if (tb == null)
                return;
            Member member = tb.DataContext as Member;
            if (member == null)
                return;

            ContextMenu cm = tb.ContextMenu;
            if(cm == null) {
                return;
            }

            int n = cm.Items.Count;
            Dictionary<string, Dictionary<string, Dictionary<string,string>>> target_models = null;

            Uploader.ModelsInSimu_Web(member.IP_address, member.SimuName, out simuNames, out simuInstances, out target_models);

            // The headers are filled only when simuNames came back non-null, though here they come
            // from simuInstances.
            if (simuNames != null) {
                int i = 0;
                foreach (string p in simuInstances) {
                    if (i < n) {
                        MenuItem mi = cm.Items[i++] as MenuItem;
                        if (mi == null) {
                            break;
                        }
                        mi.Header = p;
                    }
                }
                for (; i < 20; i++) {
                    if (i < n) {
                        MenuItem mi = cm.Items[i] as MenuItem;
                        if (mi == null) {
                            break;
                        }
                       mi.Header = "-----";
                    }
                }
            }
        }

        /// <summary>
        /// The Nth name menu item sets SimuName to entry N-1 of simuNames, as fetched at the last
        /// menu opening; the member is the item's DataContext, and a shorter or null list leaves
        /// SimuName unchanged. Item 1 takes entry 0.
        /// </summary>
        private void LoginField1_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuNames == null || simuNames.Count < 1) {
                return;
            }
            item.SimuName = simuNames[0];
        }

        /// <summary>
        /// Item 2 takes entry 1; with fewer than two names it does nothing.
        /// </summary>
        private void LoginField2_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuNames == null || simuNames.Count < 2) {
                return;
            }
            item.SimuName = simuNames[1];
        }

        /// <summary>
        /// Item 3 takes entry 2; it needs at least three names.
        /// </summary>
        private void LoginField3_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuNames == null || simuNames.Count < 3) {
                return;
            }
            item.SimuName = simuNames[2];
        }

        /// <summary>
        /// Item 4 takes entry 3; it needs at least four names.
        /// </summary>
        private void LoginField4_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuNames == null || simuNames.Count < 4) {
                return;
            }
            item.SimuName = simuNames[3];
        }

        /// <summary>
        /// Item 5 takes entry 4; it needs at least five names.
        /// </summary>
        private void LoginField5_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuNames == null || simuNames.Count < 5) {
                return;
            }
            item.SimuName = simuNames[4];
        }

        /// <summary>
        /// Item 6 takes entry 5; it needs at least six names.
        /// </summary>
        private void LoginField6_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuNames == null || simuNames.Count < 6) {
                return;
            }
            item.SimuName = simuNames[5];
        }

        /// <summary>
        /// Item 7 takes entry 6; it needs at least seven names.
        /// </summary>
        private void LoginField7_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuNames == null || simuNames.Count < 7) {
                return;
            }
            item.SimuName = simuNames[6];
        }

        /// <summary>
        /// Item 8 takes entry 7; it needs at least eight names.
        /// </summary>
        private void LoginField8_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuNames == null || simuNames.Count < 8) {
                return;
            }
            item.SimuName = simuNames[7];
        }

        /// <summary>
        /// Item 9 takes entry 8; it needs at least nine names.
        /// </summary>
        private void LoginField9_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuNames == null || simuNames.Count < 9) {
                return;
            }
            item.SimuName = simuNames[8];
        }

        /// <summary>
        /// Item 10 takes entry 9; it needs at least ten names.
        /// </summary>
        private void LoginField10_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuNames == null || simuNames.Count < 10) {
                return;
            }
            item.SimuName = simuNames[9];
        }

        /// <summary>
        /// Item 11 takes entry 10; it needs at least eleven names.
        /// </summary>
        private void LoginField11_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuNames == null || simuNames.Count < 11) {
                return;
            }
            item.SimuName = simuNames[10];
        }

        /// <summary>
        /// Item 12 takes entry 11; it needs at least twelve names.
        /// </summary>
        private void LoginField12_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuNames == null || simuNames.Count < 12) {
                return;
            }
            item.SimuName = simuNames[11];
        }

        /// <summary>
        /// Item 13 takes entry 12; it needs at least thirteen names.
        /// </summary>
        private void LoginField13_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuNames == null || simuNames.Count < 13) {
                return;
            }
            item.SimuName = simuNames[12];
        }

        /// <summary>
        /// Item 14 takes entry 13; it needs at least fourteen names.
        /// </summary>
        private void LoginField14_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuNames == null || simuNames.Count < 14) {
                return;
            }
            item.SimuName = simuNames[13];
        }

        /// <summary>
        /// Item 15 takes entry 14; it needs at least fifteen names.
        /// </summary>
        private void LoginField15_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuNames == null || simuNames.Count < 15) {
                return;
            }
            item.SimuName = simuNames[14];
        }

        /// <summary>
        /// Item 16 takes entry 15; it needs at least sixteen names.
        /// </summary>
        private void LoginField16_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuNames == null || simuNames.Count < 16) {
                return;
            }
            item.SimuName = simuNames[15];
        }

        /// <summary>
        /// Item 17 takes entry 16; it needs at least seventeen names.
        /// </summary>
        private void LoginField17_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuNames == null || simuNames.Count < 17) {
                return;
            }
            item.SimuName = simuNames[16];
        }

        /// <summary>
        /// Item 18 takes entry 17; it needs at least eighteen names.
        /// </summary>
        private void LoginField18_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuNames == null || simuNames.Count < 18) {
                return;
            }
            item.SimuName = simuNames[17];
        }

        /// <summary>
        /// Item 19 takes entry 18; it needs at least nineteen names.
        /// </summary>
        private void LoginField19_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuNames == null || simuNames.Count < 19) {
                return;
            }
            item.SimuName = simuNames[18];
        }

        /// <summary>
        /// Item 20 takes entry 19, the last index the header filling reaches; it needs at least
        /// twenty names.
        /// </summary>
        private void LoginField20_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuNames == null || simuNames.Count < 20) {
                return;
            }
            item.SimuName = simuNames[19];
        }

        /// <summary>
        /// The Nth instance menu item sets SimuInstance to entry N-1 of simuInstances, from the
        /// last instance menu opening; a shorter or null list leaves it unchanged. Item 1 takes
        /// entry 0.
        /// </summary>
        private void LoginSimuField1_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuInstances == null || simuInstances.Count < 1) {
                return;
            }
            item.SimuInstance = simuInstances[0];
        }

        /// <summary>
        /// Item 2 takes entry 1; with fewer than two instances it does nothing.
        /// </summary>
        private void LoginSimuField2_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuInstances == null || simuInstances.Count < 2) {
                return;
            }
            item.SimuInstance = simuInstances[1];
        }

        /// <summary>
        /// Item 3 takes entry 2; it needs at least three instances.
        /// </summary>
        private void LoginSimuField3_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuInstances == null || simuInstances.Count < 3) {
                return;
            }
            item.SimuInstance = simuInstances[2];
        }

        /// <summary>
        /// Item 4 takes entry 3; it needs at least four instances.
        /// </summary>
        private void LoginSimuField4_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuInstances == null || simuInstances.Count < 4) {
                return;
            }
            item.SimuInstance = simuInstances[3];
        }

        /// <summary>
        /// Item 5 takes entry 4; it needs at least five instances.
        /// </summary>
        private void LoginSimuField5_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuInstances == null || simuInstances.Count < 5) {
                return;
            }
            item.SimuInstance = simuInstances[4];
        }

        /// <summary>
        /// Item 6 takes entry 5; it needs at least six instances.
        /// </summary>
        private void LoginSimuField6_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuInstances == null || simuInstances.Count < 6) {
                return;
            }
            item.SimuInstance = simuInstances[5];
        }

        /// <summary>
        /// Item 7 takes entry 6; it needs at least seven instances.
        /// </summary>
        private void LoginSimuField7_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuInstances == null || simuInstances.Count < 7) {
                return;
            }
            item.SimuInstance = simuInstances[6];
        }

        /// <summary>
        /// Item 8 takes entry 7; it needs at least eight instances.
        /// </summary>
        private void LoginSimuField8_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuInstances == null || simuInstances.Count < 8) {
                return;
            }
            item.SimuInstance = simuInstances[7];
        }

        /// <summary>
        /// Item 9 takes entry 8; it needs at least nine instances.
        /// </summary>
        private void LoginSimuField9_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuInstances == null || simuInstances.Count < 9) {
                return;
            }
            item.SimuInstance = simuInstances[8];
        }

        /// <summary>
        /// Item 10 takes entry 9; it needs at least ten instances.
        /// </summary>
        private void LoginSimuField10_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuInstances == null || simuInstances.Count < 10) {
                return;
            }
            item.SimuInstance = simuInstances[9];
        }

        /// <summary>
        /// Item 11 takes entry 10; it needs at least eleven instances.
        /// </summary>
        private void LoginSimuField11_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuInstances == null || simuInstances.Count < 11) {
                return;
            }
            item.SimuInstance = simuInstances[10];
        }

        /// <summary>
        /// Item 12 takes entry 11; it needs at least twelve instances.
        /// </summary>
        private void LoginSimuField12_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuInstances == null || simuInstances.Count < 12) {
                return;
            }
            item.SimuInstance = simuInstances[11];
        }

        /// <summary>
        /// Item 13 takes entry 12; it needs at least thirteen instances.
        /// </summary>
        private void LoginSimuField13_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuInstances == null || simuInstances.Count < 13) {
                return;
            }
            item.SimuInstance = simuInstances[12];
        }

        /// <summary>
        /// Item 14 takes entry 13; it needs at least fourteen instances.
        /// </summary>
        private void LoginSimuField14_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuInstances == null || simuInstances.Count < 14) {
                return;
            }
            item.SimuInstance = simuInstances[13];
        }

        /// <summary>
        /// Item 15 takes entry 14; it needs at least fifteen instances.
        /// </summary>
        private void LoginSimuField15_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuInstances == null || simuInstances.Count < 15) {
                return;
            }
            item.SimuInstance = simuInstances[14];
        }

        /// <summary>
        /// Item 16 takes entry 15; it needs at least sixteen instances.
        /// </summary>
        private void LoginSimuField16_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuInstances == null || simuInstances.Count < 16) {
                return;
            }
            item.SimuInstance = simuInstances[15];
        }

        /// <summary>
        /// Item 17 takes entry 16; it needs at least seventeen instances.
        /// </summary>
        private void LoginSimuField17_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuInstances == null || simuInstances.Count < 17) {
                return;
            }
            item.SimuInstance = simuInstances[16];
        }

        /// <summary>
        /// Item 18 takes entry 17; it needs at least eighteen instances.
        /// </summary>
        private void LoginSimuField18_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuInstances == null || simuInstances.Count < 18) {
                return;
            }
            item.SimuInstance = simuInstances[17];
        }

        /// <summary>
        /// Item 19 takes entry 18; it needs at least nineteen instances.
        /// </summary>
        private void LoginSimuField19_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuInstances == null || simuInstances.Count < 19) {
                return;
            }
            item.SimuInstance = simuInstances[18];
        }

        /// <summary>
        /// Item 20 takes entry 19, the last index the header filling reaches; it needs at least
        /// twenty instances.
        /// </summary>
        private void LoginSimuField20_Menuclick(object sender, RoutedEventArgs e) {
            MenuItem mi = sender as MenuItem;
            if (mi == null) {
                return;
            }
            Member item = mi.DataContext as Member;
            if (item == null) {
                return;
            }
            if (simuInstances == null || simuInstances.Count < 20) {
                return;
            }
            item.SimuInstance = simuInstances[19];
        }
        #endregion
        #endregion

        #region packages tab
        /// <summary>
        /// The chosen zip is extracted into PackageExtraction_path, below the user's temp folder.
        /// </summary>
        private void PackagesImportButtonClick(object sender, RoutedEventArgs e)
        {
            // show configfile...
			Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog {
                Filter = "Zip archive (*.zip)|*.zip|All Files (*.*)|*.*",
                FilterIndex = 1,
                RestoreDirectory = true
            };
			if (dlg.ShowDialog() == true) {
                string packagefile = dlg.FileName;
                // An empty string from the extraction means success. Only then are order and
                // version read from PackageExtractor, directly after that extraction. int.Parse throws
                // if the order text is not a plain integer.
                if("" == PackageExtractor.UnpackageAndGuts(packagefile, PackageExtraction_path, true)) {
                    int order = int.Parse(PackageExtractor.GetOrderNumber());
                    string version = PackageExtractor.GetVersion();
                    // The package is recorded with the path of the chosen zip, not the extraction
                    // folder.
                    Plant.thePackages.Add(order, version, packagefile);
                }
            }
        }

        #region Package Button Remove
        /// <summary>
        /// Remove, move up and move down act on the package that Plant.thePackages has marked;
        /// clicking a package row marks it.
        /// </summary>
        private void PackagesRemoveButtonClick(object sender, RoutedEventArgs e)
        {
            Plant.thePackages.Remove();
        }
        #endregion

        #region Package Button MoveUp
        private void PackagesUpButtonClick(object sender, RoutedEventArgs e)
        {
            Plant.thePackages.MoveUp();
        }
        #endregion

        #region Package Button MoveDown
        private void PackagesDownButtonClick(object sender, RoutedEventArgs e)
        {
            Plant.thePackages.MoveDown();
        }
        #endregion

        #region Mouse selection package
        private void PackageButtonClick(object sender, MouseButtonEventArgs e)
        {
            ListViewItem lvi = sender as ListViewItem;
            if (lvi != null)
            {
                Package item = lvi.DataContext as Package;
                Plant.thePackages.MarkOne(item);
            }
        }
        #endregion
        #endregion

        #region editor & list callback functions
        /// <summary>
        /// Editor button actions go straight to the matching list, and the return value is always
        /// 0.
        /// </summary>
        public int Action_from_SENDER_editor(Tuple<object, EditbuttonActions> data)
        {
            listSENDER.Action_FromEditor(data);
            return 0;
        }

        public int Action_from_RECEIVER_editor(Tuple<object, EditbuttonActions> data)
        {
            listRECEIVER.Action_FromEditor(data);
            return 0;
        }

        /// <summary>
        /// ErrorsFound marks the errors in the list and gives the same data to the editor;
        /// MemberAction_select loads the selected data into the editor. Any other command is
        /// ignored.
        /// </summary>
        public int Action_from_SENDER_list(string command, dynamic data)
        {
            switch (command) {
                case "ErrorsFound":
                    listSENDER.MarkErrors(data);
                    editorSENDER.ErrorList = data;
                    break;
                case "MemberAction_select":
                    editorSENDER.Set(data);
                    break;
                default:
                    break;
            }
            return 0;
        }

        public int Action_from_RECEIVER_list(string command, dynamic data)
        {
            switch (command) {
                case "ErrorsFound":
                    listRECEIVER.MarkErrors(data);
                    editorRECEIVER.ErrorList = data;
                    break;
                case "MemberAction_select":
                    editorRECEIVER.Set(data);
                    break;
                // A dropped sender entry is added to the active receiver under the active sender's
                // id. Then the receive block with that id is looked up and, if present, the block
                // selector is refreshed and that block selected. Both active members must be set,
                // because their fields are read without a null check.
                case "MemberAction_dragdrop":
                    {
                        Dragdata_SenderToReceiver dd = data as Dragdata_SenderToReceiver;
                        if (dd != null) {
                            Plant.AddSenddataToReceiver(dd.dragged_sender, Plant.activeMember_RECEIVER, Plant.activeMember_SENDER.Id);
                        }
                        // pos counts the blocks before the match, so blocks with ids 4, 7 and 9
                        // and a sender id of 7 give pos 1.
                        bool found = false;
                        int pos = 0;
                        foreach (Receive_block rb in Plant.activeMember_RECEIVER.Receiveblocks) {
                            if (rb.Id == Plant.activeMember_SENDER.Id) {
                                found = true;
                                break;
                            }
                            pos++;
                        }
                        if (found) {
                            Receiveblock_Memberselector.Refresh();
                            SelectReceiveblock(pos);
                        }
                    }
                    break;
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// A TabControl keeps its tab while something is dragged: a sender dragged over the
        /// Receive tab's header brings that tab forward, so it can be dropped on the receivers.
        /// </summary>
        private void ReceiveTab_DragEnter(object sender, DragEventArgs e)
        {
            ((TabItem)sender).IsSelected = true;
        }
        #endregion

        #region send members tab
        #region member selection callback function
        /// <summary>
        /// Select makes data1 the active sender. Up and down take data1 as a position and move the
        /// selection to wherever the member went. A drop copies the dragged member's send block to
        /// the target id unless both are the same member, and the list is redrawn after any drop.
        /// </summary>
        private int CallbackFunctionFromSendMemberSelectorList(string command, dynamic data1, dynamic data2)
        {
            switch (command) {
				case "MemberAction_select":
					{
						Member activeMember = (Member)data1;
						Plant.activeMember_SENDER = activeMember;
						editorSENDER.InitManagers();
						listSENDER.Redraw();
					}
					break;
				case "up":
					{
						int foundIdx = Helpers.MoveMemberUp(Plant.Members, (int)data1);
						Send_Memberselector.MoveSelection (foundIdx);
					}
					break;
				case "down":
					{
						int foundIdx = Helpers.MoveMemberDown(Plant.Members, (int)data1);
						Send_Memberselector.MoveSelection (foundIdx);
					}
					break;
				case "MemberAction_dragdrop":
					{
						DragdataMemberToMember dd = data1 as DragdataMemberToMember;
						if (dd != null) {
							Member dragged = dd.dragged_member;
							int target_id = dd.target_id;
							if (dragged.Id != target_id) {
								Plant.CopySendblock(target_id, dragged);
							}
						}
						listSENDER.Redraw();
					}
					break;
				default:
					break;
			}
            return 0;
        }
        #endregion
        #endregion

        #region receive members tab
        #region member selection callback function
        private int CallbackFunctionFromReceiveMemberSelectorList(string command, dynamic data1, dynamic data2)
        {
            switch (command) {
				case "MemberAction_select":
					{
						// Selecting the member that is already active does nothing, so its chosen
						// receive block and the timeout combo stay as they are.
						if (Plant.activeMember_RECEIVER != (Member)data1) {
							Plant.activeMember_RECEIVER = (Member)(data1);
							Plant.activeReceiveblock_RECEIVER = null;
							{
								Receiveblock_Memberselector.Refresh();
								listRECEIVER.Redraw();
							}
							// The package is looked up by the member's Handoff. The timeout combo
							// is rebuilt from scratch each time, starting with the no-timeout entry
							// followed by that package's writable names, if it has a package.
							Package pack;
							bool fitsHandoff = Plant.thePackages.Available(Plant.activeMember_RECEIVER.Handoff, out pack);
							TimeoutLM.theCombo.Items.Clear();
							TimeoutLM.theCombo.Items.Add("0: ****");
							if (fitsHandoff) foreach (ManagerValuesInfo aLM in pack.theLMEnum_writeable) {
								TimeoutLM.theCombo.Items.Add(aLM.nameForGUI);
							}
						}
					}
					break;
				case "editor_EditDone":
					{
						// The finished edit clears the active receive block, and the selector is
						// refreshed to match.
						Plant.activeReceiveblock_RECEIVER = null;
						Receiveblock_Memberselector.Refresh();
					}
					break;
				// A receive block dragged from the block selector onto another member is copied
				// there. Blocks are matched by id, which is the dragged entry's member id. An
				// existing block with that id on the target is replaced only when it has no
				// receivers; otherwise break leaves the case and nothing is copied. The target
				// member must exist, because its Receiveblocks is read without a check.
				case "MemberAction_dragdrop":
                {
                    DragdataMemberToMember dd = data1 as DragdataMemberToMember;
                    if(dd != null) {
                        Member dragged = dd.dragged_member;
                        if(dragged != null) {
                            int receiveblock_id = dragged.Id;
                            string source = dd.source;
                            if (source== "ReceiveblockSelector"){
                                int foundPos;
                                Member target_member = Helpers.GetElementWithCertainId(Plant.Members, dd.target_id, out foundPos);
                                Member source_member = Plant.activeMember_RECEIVER;
                                if(source_member != null) {
                                    Receive_block source_Receiveblock =
                                        Helpers.GetElementWithCertainId(source_member.Receiveblocks, receiveblock_id, out foundPos) as Receive_block;
                                    Receive_block target_existing_Receiveblock =
                                        Helpers.GetElementWithCertainId(target_member.Receiveblocks, receiveblock_id, out foundPos) as Receive_block;
                                    if(target_existing_Receiveblock != null) {
                                        if (target_existing_Receiveblock.Receivers.Count == 0) {
                                            target_member.Receiveblocks.Remove(target_existing_Receiveblock);
                                        }
                                        else {
                                            // unallowed at the moment
                                            break;
                                        }
                                    }
                                    Receive_block target_new_Receiveblock = new Receive_block(source_Receiveblock);     // make a copy, not a reference
                                    target_member.Receiveblocks.Add(target_new_Receiveblock);
                                    target_member.InvokePropertyChanged("Receiveblocks");
                                }
                            }
                        }
                    }
                }
                break;
                default:
				break;
			}
            return 0;
        }
        #endregion

        #region receiveblock selection callback function
        /// <summary>
        /// The block selector lists members whose Id names a block of the active receiver.
        /// Selecting a member that has no block yet creates an empty block with that id and makes
        /// it active; a found block redraws the list at once.
        /// </summary>
        private int CallbackFunctionFromReceiveblockSelectorList(string command, dynamic data1, dynamic data2)
        {
            switch (command) {
                case "MemberAction_select":
                    {
                        Member selected = (Member)data1;
                        bool found = false;
                        foreach (Receive_block rb in Plant.activeMember_RECEIVER.Receiveblocks) {
                            if (rb.Id == selected.Id) {
                                found = true;
                                Plant.activeReceiveblock_RECEIVER = rb;
                                listRECEIVER.Redraw();
                                break;
                            }
                        }
                        if (!found) {
                            Receive_block newblock = new Receive_block() { _Id = selected.Id };
                            Plant.activeMember_RECEIVER.Receiveblocks.Add(newblock);
                            Plant.activeReceiveblock_RECEIVER = newblock;
                        }
                        // Runs for both found and new blocks, so the editor and the timeout field
                        // follow the new active block.
                        editorRECEIVER.InitManagers();
                        TimeoutLM.InvokePropertyChanged("Entry");
                    }
                    break;
                // After remove, add and copy, the selector is refreshed and the first block is
                // selected; up and down instead select the block at the position the move returns.
                case "remove":
                    {
                        int id = (int)data1;
                        Plant.RemoveReceiveblock(id, Plant.activeMember_RECEIVER);
                        Receiveblock_Memberselector.Refresh();
                        SelectReceiveblock(0);
                        Plant.activeMember_RECEIVER?.InvokePropertyChanged("Receiveblocks");
                    }
                    break;
                case "add":
                    {
                        Plant.AddReceiveblock(null, -1, Plant.activeMember_RECEIVER, true);
                        Receiveblock_Memberselector.Refresh();
                        SelectReceiveblock(0);
                    }
                    break;
                case "up":
                    {
                        int foundIdx = Helpers.MoveMemberUp(Plant.activeMember_RECEIVER.Receiveblocks, (int)data1);
                        Receiveblock_Memberselector.Refresh();
                        SelectReceiveblock(foundIdx);
                    }
                    break;
                case "down":
                    {
                        int foundIdx = Helpers.MoveMemberDown(Plant.activeMember_RECEIVER.Receiveblocks, (int)data1);
                        Receiveblock_Memberselector.Refresh();
                        SelectReceiveblock(foundIdx);
                    }
                    break;
                case "copy":
                    {
                        // Copy needs an active block; without one the command does nothing.
                        if (Plant.activeReceiveblock_RECEIVER != null) {
                            Plant.AddReceiveblock(Plant.activeReceiveblock_RECEIVER, -1, Plant.activeMember_RECEIVER, true);
                            Receiveblock_Memberselector.Refresh();
                            SelectReceiveblock(0);
                        }
                    }
                    break;
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Clears the active block first, so an index past the end leaves none active; with a null
        /// receiver or block list the comparison is false. With 2 blocks, index 1 selects the
        /// second and index 2 selects none. The list is redrawn in either case.
        /// </summary>
        private void SelectReceiveblock(int index)
        {
            Plant.activeReceiveblock_RECEIVER = null;
            if (Plant.activeMember_RECEIVER?.Receiveblocks?.Count > index) {
                Plant.activeReceiveblock_RECEIVER = (Receive_block)Plant.activeMember_RECEIVER.Receiveblocks[index];
                Receiveblock_Memberselector.SelectedIndex = index;
                Receiveblock_Memberselector.MoveSelection(index);
            }
            listRECEIVER.Redraw();
        }
        #endregion
        #endregion

        #region visu tab
        #region visu selection callback function
        /// <summary>
        /// Selecting a member binds its Senders to the visualisation list and points the UDP
        /// receiver at that member's id. Setting ItemsSource to null first makes the list rebind
        /// even when the same collection is given again.
        /// </summary>
        private int CallbackFunctionFromVisuMemberSelectorList(string command, dynamic data1, dynamic data2)
        {
            switch (command)
            {
                case "MemberAction_select":
                    {
                        Member activeMemberVisu = data1 as Member;
                        Visu_Datalist.ItemsSource = null;
                        Visu_Datalist.ItemsSource = activeMemberVisu.Senders;
                        Plant.TheUDPReceiver.IdToListen = activeMemberVisu.Id;
                    }
                    break;
                default:
                    break;
            }
            return 0;
        }
        #endregion
        #endregion

        #endregion

        // miscellaneous
        #region miscellaneous

        public int Action_Global(string command, dynamic data1, dynamic data2)
        {
            // Receiveblocks_changed refreshes the block selector. Receiveblock_exists returns 1
            // when the active receiver has a block with id data1 and 0 otherwise, including when
            // no receiver is active. Any other command returns 0.
            int foundPos;
            switch (command) {
                case "Receiveblocks_changed":
                    Receiveblock_Memberselector.Refresh();
                    return 0;
                case "Receiveblock_exists":
                    if (Plant.activeMember_RECEIVER != null) {
                        if (Helpers.GetElementWithCertainId(Plant.activeMember_RECEIVER.Receiveblocks, data1, out foundPos) != null) {
                            return 1;
                        }
                    }
                    return 0;
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Acts only when the member with the given id is the one shown in the visualisation list,
        /// that is, when its Senders are the current ItemsSource; then the list is rebound and
        /// Plant raises changes for its three counts.
        /// </summary>
        public void InvokeAllVisuProperties (int IdToInvoke) {
            foreach (Member item in Plant.Members)
            {
                if (item.Id == IdToInvoke && Visu_Datalist.ItemsSource == item.Senders) {
                    Visu_Datalist.ItemsSource = null;
                    Visu_Datalist.ItemsSource = item.Senders;
                    Plant.InvokePropertyChanged("Count_ok");
                    Plant.InvokePropertyChanged("Count_not_sufficient_sendtimeout");
                    Plant.InvokePropertyChanged("Count_not_sufficient_receivetimeout");
				}
			}
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name only when a handler is attached; changes to
        /// ZOOMFACTOR, ConnectActive and Headerline go through here.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
