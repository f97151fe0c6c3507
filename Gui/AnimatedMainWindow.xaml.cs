/*
 * Runs a WPF benchmark front end. It builds the tab pages, slides between them, runs benchmark
 * workloads, turns the raw output into results and checks for an application update. The
 * constructor checks graphics capabilities and caches the tab items and their contents. It then
 * preloads every tab by selecting each one in turn, and the last tab's Loaded event calls
 * TabsLoadedStartApp to finish startup. Benchmark runs and online posting hold the UI thread in
 * the shared nested frame m_ThreadedActionDispatcherFrame until a run event or a worker thread
 * clears its Continue flag. Result post-processing runs on a BackgroundWorker, and its completion
 * handler shows or posts the result on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading;
using System.ComponentModel;

using System.IO;

using Minotec.BenchmarkUtility;

using System.Windows.Media.Animation;
using UICore.Code;
using Gui.Code;
using Artefact.Animation;
using System.Xml;
using System.Net;
using System.Windows.Documents;
using System.Reflection;
using System.Xml.XPath;

namespace Gui
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {


        /// <summary>
        /// Set by the ThreadCancel run event. It ends the full-test loop in ExecuteBenchmarkRun and
        /// makes that method report a cancellation afterwards.
        /// </summary>
        bool m_Cancel;
        /// <summary>
        /// Set by an ExitWorkload event or by an exception during the run. It stops the full-test
        /// loop from starting another pass.
        /// </summary>
        bool m_WorkloadErrorDetected;
        /// <summary>
        /// Holds the first workload exit message of a run, with "///" turned into line feeds. Later
        /// exits are ignored because the handler only writes it while it is null.
        /// </summary>
        string m_WorkloadReturnedErrorMessage;
        /// <summary>
        /// Set to true by checkFirstRunSettings when the stored build stamp differs from the
        /// executable's write time.
        /// </summary>
        bool FirstRun;

        public FeatureManager m_FeatureManager;
        /// <summary>
        /// Nested dispatcher frame shared by PostResult and ExecuteBenchmarkRun. The caller sets
        /// Continue to true, starts the work and calls PushFrame, which keeps pumping UI messages
        /// until someone sets Continue to false. Because both methods share this one frame, a post
        /// and a run must not overlap.
        /// </summary>
        private DispatcherFrame m_ThreadedActionDispatcherFrame = new DispatcherFrame();
        public ResultManager m_ResultManager;
        public ResultFormatter m_ResultFormatter = new ResultFormatter();

        // Version check
        private string m_versionCheckError = "";
        /// <summary>
        /// Written by the version-check worker thread and read on the UI thread by
        /// VersionCheckResult, which the worker starts with a synchronous Dispatcher.Invoke.
        /// </summary>
        private bool m_updateAvailable;
        private string m_updateUrl = "";


        /// <summary>
        /// Order matters here. The graphics check runs before InitializeComponent so the
        /// feature-level setting is in place when the XAML loads. Label font sizes are captured
        /// before the tab contents run init, so RestoreFontSizes can later return labels to their
        /// XAML values.
        /// </summary>
        public MainWindow()
        {
            m_ResultManager = new ResultManager();
            checkDxRequirements();
            m_FeatureManager = FeatureManager.getInstance();

            InitializeComponent();

            // The named XAML elements are copied into fields. InitEdition, the animation code and
            // the getters work on these fields, and several of them check the fields for null.
            this.m_BasicTab = this.BasicTab;
            this.m_AdvancedTab = this.AdvancedTab;
            this.m_DeveloperTab = this.DeveloperTab;
            this.m_ProTab = this.ProfessionalTab;
            this.m_ResultTab = this.ResultTab;
            this.m_HelpTab = this.HelpTab;
            this.m_EditionTab = this.EditionTab;
            this.m_HomeTab = this.HomeTab;

            this.m_BasicTabContent = this.tabBasicData;
            this.m_AdvancedTabContent = this.tabAdvancedData;
            this.m_ProfessionalTabContent = this.tabProfessionalData;
            this.m_ResultTabContent = this.tabResultData;
            this.m_HelpTabContent = this.tabHelpData;
            this.m_EditionTabContent = this.tabEditionData;
            this.m_DeveloperTabContent = this.tabDeveloperData;
            this.m_HomeTabContent = this.tabHomeData;

            StoreFontSizes(this);

            this.m_BasicTabContent.init(this);
            this.m_AdvancedTabContent.init(this);
            this.m_ProfessionalTabContent.init(this);
            this.m_ResultTabContent.init(this);
            this.m_HelpTabContent.init(this);
            this.m_EditionTabContent.init(this);
            this.m_DeveloperTabContent.init(this);
            this.m_HomeTabContent.init(this);

            // Gives LayoutRoot a fixed size so the window sizes to it when first shown.
            // WindowLoaded clears that size again.
            initialWindowSize();

            // The animate field gates both tab-selection handlers. When it is false, tabs switch
            // with no slide or fade.
            if (System.Windows.Media.RenderCapability.Tier < 2)
            {
                animate = false;
            }
            else
            {
                animate = true;
            }
            
            // Hides the tab control and selects each tab in turn so that every page loads. Startup
            // continues in TabsLoadedStartApp once the last tab has loaded.
            PreloadTabs(TopLevelTabs);

            // Errors can be raised on worker threads, so the handler marshals to the dispatcher
            // before it opens any support link.
            SimpleErrorHandler.Instance.OnError += HandleErrorInUiThread;
        }


        /// <summary>
        /// Takes the primary screen size, subtracts 400 px from the width and 200 px from the
        /// height, then clamps width to 1024–1280 and height to 840–960. On a 1920x1080 screen:
        /// 1520 is clamped to 1280, and 880 is kept. On 1366x768: 966 becomes 1024 and 568 becomes
        /// 840.
        /// </summary>
        void initialWindowSize()
        {
            double width = SystemParameters.PrimaryScreenWidth;
            double height = SystemParameters.PrimaryScreenHeight;

            width -= 200*2;
            height -= 200;
            if (width < 1024)
                width = 1024;
            else if (width > 1280)
                width = 1280;
            if (height < 840)
                height = 840;
            else if (height > 960)
                height = 960;

            LayoutRoot.Width = width;
            LayoutRoot.Height = height;


            {
                // Centres the window on the primary screen, keeping it at least 20 px from the top
                // and left edges. For 1920x1080 with 1280x880: Top = 540 - 440 = 100 and Left =
                // 960 - 640 = 320. For 1366x768 with 1024x840, Top works out to -36 and is raised
                // to 20.
                Window.Top = SystemParameters.PrimaryScreenHeight/2 - height/2;
                Window.Left = SystemParameters.PrimaryScreenWidth/2 - width/2;
                if (Window.Top < 20)
                    Window.Top = 20;
                if (Window.Left < 20)
                    Window.Left = 20;
            }
        }

        /// <summary>
        /// By the time Loaded fires, the window has sized itself to the fixed LayoutRoot. Clearing
        /// SizeToContent keeps that size as the window size, and clearing LayoutRoot's width and
        /// height lets the content stretch when the user resizes. The splash window closes only
        /// after this point.
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            ClearValue(System.Windows.Window.SizeToContentProperty);
            LayoutRoot.ClearValue(FrameworkElement.WidthProperty);
            LayoutRoot.ClearValue(FrameworkElement.HeightProperty);

            SplashHelper.CloseSplashWindow();
        }

        /// <summary>
        /// Needs at least two items and starts the chain at index 1, so index 0 is not part of the
        /// chain. Opacity 0 hides the visible flicking between tabs while they load.
        /// TabsLoadedStartApp sets the opacity back to 1.
        /// </summary>
        void PreloadTabs(AnimatedTabControl tabControl)
        {
            if (tabControl.Items == null || tabControl.Items.Count <= 1)
                return;
            tabControl.Opacity = 0;

            Action done = () => TabsLoadedStartApp();
            var firstItem = tabControl.Items[1] as TabItem;
            if (firstItem != null)
                PreloadTab(tabControl, firstItem, done);
        }

        /// <summary>
        /// Subscribes to the content's Loaded event and then selects the tab, which makes WPF load
        /// the content and raise Loaded. The handler then preloads the next item, or runs
        /// onComplete on the last one. Each tab's content must be a UserControl. The handlers are
        /// never removed, so Loaded fires again on later selections. The initialized check turns
        /// them into no-ops once TabsLoadedStartApp has set the flag.
        /// </summary>
        void PreloadTab(AnimatedTabControl tabControl, TabItem tabItem, Action onComplete = null)
        {
            var c = tabItem.Content as UserControl;

            c.Loaded += (sender, e) =>
            {
                if (!tabControl.initialized)
                {
                    if (tabItem != tabControl.Items[tabControl.Items.Count - 1])
                    {
                        int nextIndex = tabControl.Items.IndexOf(tabItem) + 1;
                        var nextTab = tabControl.Items[nextIndex] as TabItem;
                        if (nextTab != null)
                        {
                            PreloadTab(tabControl, nextTab, onComplete);
                        }
                    }
                    else if (onComplete != null)
                    {
                        onComplete();
                    }
                }
            };
            // The selection comes after the subscription, so the Loaded event that this selection
            // causes cannot be missed.
            tabControl.SelectedItem = tabItem;
        }

        /// <summary>
        /// Setting _active and _previousActive to -1 makes the next changeSelection take the plain
        /// fade-in path. SelectionChanging is attached only now, so the preload switches did not
        /// animate. InitEdition selects the starting tab while initialized is still false.
        /// changeSelection therefore records _active, but toggleAnimation returns early, and that
        /// first selection shows without a slide.
        /// </summary>
        void TabsLoadedStartApp()
        {
            TopLevelTabs.Opacity = 1;
            _active = -1;
            _previousActive = -1;
            TopLevelTabs.SelectionChanging += TopLevelTabs_SelectionChanging;
			InitEdition(false);

            VersionCheck();
			checkFirstRunSettings();
			TopLevelTabs.initialized = true;
			ClearValue(System.Windows.Window.TopmostProperty);

            try
            {
                // args[0] is the executable path. A non-empty args[1] other than "-updateurl" is
                // loaded as a result file; for example, "app.exe run.res" loads run.res. With
                // "-updateurl", the URL in args[2] is used later by VersionCheckResult.
                string[] args = Environment.GetCommandLineArgs();
                if (args.Count() > 1)
                {
                    if (args[1].Length > 0 && args[1] != "-updateurl")
                    {
                        m_ResultTabContent.LoadResult(args[1]);
                    }
                }
            }
            catch (Exception ex)
            {
                HandleError(new GeneralError(this, MessageCodeEnum.ResultLoadError, "Loading result file failed.", ex));
            }
        }


        /// <summary>
        /// CheckAccess is true only on the dispatcher thread, so the call runs directly there.
        /// Calls from any other thread are queued at Background priority.
        /// </summary>
        private void HandleErrorInUiThread(Error error)
        {
            if (App.Current.Dispatcher.CheckAccess())
                MaybeOpenErrorUrl(error);
            else
                App.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate { MaybeOpenErrorUrl(error); }));
        }

        /// <summary>
        /// Opens the support link only when the error carries a URI and is flagged to open it
        /// automatically.
        /// </summary>
        private void MaybeOpenErrorUrl(Error error)
        {
            if (error.SupportUri != null && error.IsSupportUriAutoOpen)
                UriUtility.OpenSupportUri(error);
        }


        /// <summary>
        /// Maps the best adapter's feature level to Developer_FeatureLevelIndex: major version 9
        /// gives 2, 10.0 gives 3 and 10.1 gives 4. For example, 10.1 skips the first two branches,
        /// then has minor version 1, which is not below 1, so it gets 4. Level 11 and above leaves
        /// the setting as it was. A failed query is reported and closes the window. A level below 9
        /// is reported only.
        /// </summary>
        void checkDxRequirements()
        {
            GraphicsDeviceCaps.Initialize();
            GraphicsDeviceCaps caps = GraphicsDeviceCaps.BestInstance;

            if (!caps.WasInitializationSuccessful)
            {
                SimpleErrorHandler.Instance.Handle(new InitializationError(this, MessageCodeEnum.DirectXCompatibilityInitializationError, "Checking DirectX compatibility failed", "DirectX feature query failed with error message: " + caps.ErrorMessage));
                Close();
            	return;
            }
                
            Console.WriteLine("DX Level: "+caps.DxFeatureLevel.MajorVersion+"."+caps.DxFeatureLevel.MinorVersion);
            if (caps.DxFeatureLevel.MajorVersion < 9)
            {
                SimpleErrorHandler.Instance.Handle(new InitializationError(this, MessageCodeEnum.InvalidDirectXVersion, "Checking DirectX compatibility failed", "No DirectX 9_1 support. Found feature level " + caps.DxFeatureLevel));
                return;
            }
            if (caps.DxFeatureLevel.MajorVersion < 10)
            {
                Properties.Settings.Default.Developer_FeatureLevelIndex = 2;
                return;
            }
            if (caps.DxFeatureLevel.MajorVersion < 11)
            {
                if (caps.DxFeatureLevel.MinorVersion < 1)
                {
                    Properties.Settings.Default.Developer_FeatureLevelIndex = 3;
                    return;
                }
                else
                {
                    Properties.Settings.Default.Developer_FeatureLevelIndex = 4;
                    return;
                }
            }

        }

		/// <summary>
		/// Uses the executing assembly's last write time, formatted with the invariant culture, as
		/// a build stamp. When it differs from the stored App_FirstRun value, for example after a
		/// new binary is installed, the stamp is stored and the FL9, FL10 and FL11Performance
		/// settings are reset to their defaults. If the file cannot be read, the exception is
		/// swallowed. The settings are saved later, in Deinit.
		/// </summary>
		void checkFirstRunSettings()
		{
			string runtime = "";
			try
			{
				Assembly assem = Assembly.GetExecutingAssembly();
				System.IO.FileInfo finfo = new System.IO.FileInfo(assem.Location);
				runtime = finfo.LastWriteTime.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
			}


			if (Properties.Settings.Default.App_FirstRun != runtime)
			{
				FirstRun = true;

				Properties.Settings.Default.App_FirstRun = runtime;

				ResetToFL9();
				ResetToFL10();
				ResetToFL11Performance();
			}

		}

        /// <summary>
        /// Shuts down the error handler and the system-info holder, then saves user settings. Any
        /// failure is reported rather than thrown, because this runs while the window closes.
        /// </summary>
        public void Deinit()
        {
            try
            {
                SimpleErrorHandler.Instance.DeinitializeApp();
                SystemInfoHolder.Instance.Deinitialize();
                Properties.Settings.Default.Save();
            }
            catch (Exception e)
            {
                SimpleErrorHandler.Instance.Handle(new GeneralError(this, MessageCodeEnum.GeneralError, "Error in deinitialize", e));
            }
        }

        /// <summary>
        /// Closes the detail and credits windows owned by the tabs before shutting down, so they do
        /// not outlive the main window.
        /// </summary>
        private void OnWindowClosed(object sender, EventArgs args)
        {
            if (m_ResultTabContent != null)
                m_ResultTabContent.hideDetailsWindow();
            if (m_HelpTabContent != null)
                m_HelpTabContent.hideCreditsWindow();
            Deinit();
        }
        /// <summary>
        /// Index 0 is the first top-level tab. With animation enabled, this selection raises the
        /// same slide as a user click.
        /// </summary>
        private void GoHome(object sender, EventArgs args)
        {
            TopLevelTabs.SelectedIndex = 0;
        }
        /// <summary>
        /// Showing raises the overlay to z-index 200 and disables the whole window. The label key
        /// is "pleaseWaitDialog.label." + text, so "result" looks up
        /// "pleaseWaitDialog.label.result". Hiding clears the text and enables the window again.
        /// The animate parameter only affects the text display, not the field of the same name.
        /// </summary>
        private void SetPleaseWait(bool enabled, string text = "", bool animate = false)
        {
            if (enabled)
            {
                Panel.SetZIndex(PleaseWait, 200);
                PleaseWait.Visibility = Visibility.Visible;
                PleaseWait.showText(LocaleSetting.GetLocalizedString("pleaseWaitDialog.label." + text), animate);
                IsEnabled = false;
            }
            else
            {
                PleaseWait.Visibility = Visibility.Collapsed;
                PleaseWait.showText("", false);
                IsEnabled = true;
            }
        }
        /// <summary>
        /// Fatal errors first hide the please-wait overlay, so the window is usable again. That
        /// step is marshalled because this method is also called from worker threads. The error is
        /// then forwarded on the calling thread.
        /// </summary>
        public void HandleError(Error error)
        {
            if (error.Visualization == ErrorVisualization.FatalError)
            {
                if (App.Current.Dispatcher.CheckAccess())
                    SetPleaseWait(false, "", false);
                else
                    App.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate { SetPleaseWait(false, "", false); }));
            }

            SimpleErrorHandler.Instance.Handle(error);
        }

        /// <summary>
        /// SelectionChanged is a bubbling routed event, so selectors nested inside the pages also
        /// raise it here. The Source check keeps only changes from a TabControl.
        /// </summary>
        private void TopLevelTabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (animate && e.Source is TabControl)
            {
                this.changeSelection((sender as TabControl).SelectedIndex);
            }
        }

		/// <summary>
		/// Runs before the switch, with the target index in selectionChangingActive. It moves the
		/// background and fades the edition title when heading to index 0. Unless the target is the
		/// current tab, it slides the current view out, remembers it in _previousActive and
		/// disables the vertical scrollbar. The show animation in toggleAnimation turns the
		/// scrollbar back on when it completes.
		/// </summary>
		void TopLevelTabs_SelectionChanging(object sender, RoutedEventArgs e)
		{
			if (animate && _active != -1)
			{
          		if (TopLevelTabs.initialized)
            	{
                	//change background here
                	MainBackground.move(TopLevelTabs.selectionChangingActive);
					
					if(TopLevelTabs.selectionChangingActive == 0)
					{
						this.EditionTitle.AutoAlphaTo(0, 0.35, AnimationTransitions.QuadEaseOut, 0.2);
						this.EditionTitle.OffsetTo(50, 0, 0.35, AnimationTransitions.QuadEaseOut, 0.2);
					}
	
					// Reselecting the active tab must not hide it, because changeSelection will
					// not run the show animation for a tab that never left.
					if(TopLevelTabs.selectionChangingActive == _active)
					{
						return;
					}

                	// Set back to EdgeMode.Unspecified when the Header fade in toggleAnimation's
                	// show path completes.
                	RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);//workaround for the first time the animation for region inside scrollviewer is offset
					
                	// Worked example: from tab 3 to tab 1, returnDirection(1, 3) is true, so the
                	// old view slides 400 px to the right. changeSelection then calls
                	// returnDirection(1, 3) again, and the new view starts at -400 and slides to
                	// 0. Going from 1 to 3 mirrors this: the old view leaves to the left and the
                	// new view enters from +400.
                	this.toggleAnimation(this.returnView(_active), false, this.returnDirection(TopLevelTabs.selectionChangingActive, _active));
               	 	_previousActive = _active;
					
                	ScrollBar.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            	}
			}
		}
		
        /// <summary>
        /// On the first selection (previous is -1), the view only fades in place. Later selections
        /// slide in from the side chosen by comparing the new index with _previousActive, which
        /// SelectionChanging or InitEdition has set.
        /// </summary>
        private void changeSelection(int target)
        {
            int previous = _active;
            _active = target;

            if (previous == -1)
            {
                //initial active
                this.toggleAnimation(this.returnView(this._active), true, this.returnDirection(_active, _previousActive), true);
                return;
            }
            else
            {
                this.toggleAnimation(this.returnView(this._active), true, this.returnDirection(_active, _previousActive), false);
                return;
            }
        }

        /// <summary>
        /// Does nothing until the tabs are initialized. When showing, the view is made transparent
        /// and jumped to its start offset with a zero-length OffsetTo. It then fades to 1 and
        /// slides to 0 over 0.5 s, and the scrollbar returns on completion. When hiding, the view
        /// fades over 0.4 s and slides 400 px away over 0.5 s, both after a 0.1 s delay.
        /// </summary>
        private void toggleAnimation(FrameworkElement target, bool show, bool right = false, bool onlyShow = false)
        {
            if (target == null || !TopLevelTabs.initialized) return;

            // Both the view and EditionTitle are offset and faded below, so each is prepared the
            // same way, with its transform origin set to its centre.
            target.NormalizeTransformGroup();
            target.RenderTransformOrigin = new Point(0.5, 0.5);

			EditionTitle.NormalizeTransformGroup();
			EditionTitle.RenderTransformOrigin = new Point(0.5, 0.5);
			
            int size = 400;

            int xOffset = 0;

            if (show)
            {
                target.Opacity = 0;

                // With onlyShow set, xOffset stays 0, so the view fades in where it is without
                // sliding.
                if (!onlyShow)
                {
                    target.Opacity = 0;

                    if (right)
                    {
                        xOffset = -size;
                    }
                    else
                    {
                        xOffset = size;
                    }
                }

                target.OffsetTo(xOffset, 0, 0, AnimationTransitions.QuadEaseOut);
				target.AutoAlphaTo(1, 0.5, AnimationTransitions.QuadEaseOut, 0);
                target.OffsetTo(0, 0, 0.5, AnimationTransitions.QuadEaseOut).OnComplete((eo, p) =>
                {
                    ScrollBar.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                });
				
                // The Header fade starts after a 0.8 s delay, which outlasts the 0.5 s slide. The
                // edge mode set to Aliased in SelectionChanging is therefore restored only once
                // the slide has finished.
                this.Header.AlphaTo(1, 0.1, AnimationTransitions.QuadEaseOut, 0.8).OnComplete((eo, p) =>
                {
                    RenderOptions.SetEdgeMode(this, EdgeMode.Unspecified);//workaround for the first time the animation for region inside scrollviewer is offset 
                });

				// The edition title is hidden and pushed 50 px aside on the home page, and brought
				// back for every other page.
				if(target == m_HomeTabContent)
				{
					this.EditionTitle.AutoAlphaTo(0, 0.25, AnimationTransitions.QuadEaseOut, 0);
					this.EditionTitle.OffsetTo(50, 0, 0.35, AnimationTransitions.QuadEaseOut, 0);
				}
				else
				{
					this.EditionTitle.AutoAlphaTo(1, 0.35, AnimationTransitions.QuadEaseOut, 0.2);
					this.EditionTitle.OffsetTo(0, 0, 0.35, AnimationTransitions.QuadEaseOut, 0.2);
				}
            }
            else
            {

                if (right)
                {
                    xOffset = size;
                }
                else
                {
                    xOffset = -size;
                }

                target.AutoAlphaTo(0, 0.4, AnimationTransitions.QuadEaseOut, 0.1);
                target.OffsetTo(xOffset, 0, 0.5, AnimationTransitions.QuadEaseOut, 0.1);
				
				// Only these three page types are told that they are being hidden.
				if(target == m_AdvancedTabContent)
				{
					m_AdvancedTabContent.hide();
				}
				else if(target == m_BasicTabContent)
				{
					m_BasicTabContent.hide();
				}
				else if(target == m_ResultTabContent)
				{
					m_ResultTabContent.hide();
				}
            }
        }

        /// <summary>
        /// Returns true when target is not greater than previous. For example, (1, 3) gives true (a
        /// move to the right), while (3, 1) and (2, -1) give false.
        /// </summary>
        private bool returnDirection(int target, int previous = -1)
        {
            if (target > previous) return false;
            return true;
        }

        /// <summary>
        /// Returns null when the index is past the end or the item is not a TabItem. Otherwise it
        /// returns the item's content as a FrameworkElement, which can also be null.
        /// </summary>
        private FrameworkElement returnView(int target)
        {
            if (this.TopLevelTabs.Items.Count <= target)
            {
                return null;
            }

            TabItem _tabItem = this.TopLevelTabs.Items.GetItemAt(target) as TabItem;
            if (_tabItem != null)
            {
                FrameworkElement element = _tabItem.Content as FrameworkElement;
                return element;
            }
            else
            {
                return null;
            }

        }
		
		
		#region RunBenchmark
		
		
		/// <summary>
		/// Built fresh from user settings each time, so changes made in the settings take effect on
		/// the next post.
		/// </summary>
		public OnlineInstructions GetOnlineInstructionsFromSettings()
		{
			return new OnlineInstructions {
				Validate = Properties.Settings.Default.Result_IsAutoValidateEnabled,
				ViewOnline = Properties.Settings.Default.Result_IsAutoOnlineEnabled,
                HideResult = Properties.Settings.Default.Result_IsAutoHideEnabled
			};
		}
		
		/// <summary>
		/// Clears earlier validation errors. It leaves early, before anything is disabled, when
		/// only validation is requested and the default online validation is not OK. Otherwise the
		/// online controls stay disabled while a worker thread posts and the UI thread waits in the
		/// nested frame. They are re-enabled once the worker releases the frame.
		/// </summary>
		public void PostResult(OnlineInstructions onlineInstructions)
		{
			SimpleErrorHandler.Instance.ClearErrors(ErrorTopic.Validation);
            if (onlineInstructions.IsOnlyValidation && !m_ResultManager.Results.IsDefaultOnlineValidationOk)
                return;
            tabResultData.DisableOnlineFunctionality();
			if (onlineInstructions.Validate)
			{
				m_ResultTabContent.startValidation();
			}
			Thread worker = new Thread(PostResultWorkerEntryPoint);
			m_ThreadedActionDispatcherFrame.Continue = true;
			worker.Start(onlineInstructions);
			Dispatcher.PushFrame(m_ThreadedActionDispatcherFrame);
            tabResultData.EnableOnlineFunctionality();
		}
		// Called in worker thread!
		private void PostResultWorkerEntryPoint(object param)
		{
			// The worker also reports failures instead of throwing. It then always queues the
			// validation display on the UI thread and releases the frame.
			OnlineInstructions options = (OnlineInstructions)param;
			try
			{
				m_ResultManager.Post(options);
			}
			catch (Exception ex)
			{
				SimpleErrorHandler.Instance.Handle(new OnlineValidationError(this, MessageCodeEnum.ProblemInOnlineValidation, "Online validation failed", ex, options));
			}

			// We retrieve the Json early to allow multiple controls to be updated.
			var json = m_ResultManager.BenchmarkRunJson;
			App.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(delegate()
            {
                m_ResultTabContent.showValidationInfo(json);
            }));

			// Reached on both the success and the failure path, because the catch above swallows
			// the exception. Without it, PostResult would never return from PushFrame.
			m_ThreadedActionDispatcherFrame.Continue = false;
		}

        /// <summary>
        /// Returns true only when the settings stored under the preset's prefix are at their
        /// defaults and the converted resolution equals that preset's default width and height. A
        /// preset with no branch here returns false. The Reset methods below restore exactly the
        /// defaults compared here.
        /// </summary>
        private bool PresetSettingsUsed( PresetType preset, LaunchType launchType)
        {
            Properties.Settings setting = Properties.Settings.Default;
            UiCoreConverter converter = new UiCoreConverter();
            var testSelection = converter.ConvertTestSelection(setting, launchType);
            var settings = converter.ConvertCustomSettings(Properties.Settings.Default, launchType, preset, this, testSelection);

            int width = settings.Resolution.Width.ValueAsInteger();
            int height = settings.Resolution.Height.ValueAsInteger();
            bool isDefaultSettings = false;

            if (preset == PresetType.FL10)
            {
                isDefaultSettings = SettingsUtils.IsDefaultSettings(SettingsUtils.PREFIX_DX10_SETTINGS) && width == Id.FL10_DEFAULT_WIDTH && height == Id.FL10_DEFAULT_HEIGHT;
            }
            else if (preset == PresetType.FL9Performance)
            {
                isDefaultSettings = SettingsUtils.IsDefaultSettings(SettingsUtils.PREFIX_DX9_SETTINGS) && width == Id.FL9_DEFAULT_WIDTH && height == Id.FL9_DEFAULT_HEIGHT;
            }
            else if (preset == PresetType.FL9Extreme)
            {
                isDefaultSettings = SettingsUtils.IsDefaultSettings(SettingsUtils.PREFIX_DX9_EXTREME_SETTINGS) && width == Id.FL9_EXTREME_DEFAULT_WIDTH && height == Id.FL9_EXTREME_DEFAULT_HEIGHT;
            }
            else if (preset == PresetType.FL9Unlimited)
            {
                isDefaultSettings = SettingsUtils.IsDefaultSettings(SettingsUtils.PREFIX_DX9_UNLIMITED_SETTINGS) && width == Id.FL9_UNLIMITED_DEFAULT_WIDTH && height == Id.FL9_UNLIMITED_DEFAULT_HEIGHT;
            }
            else if (preset == PresetType.FL11Performance)
            {
                isDefaultSettings = SettingsUtils.IsDefaultSettings(SettingsUtils.PREFIX_DX11_SETTINGS) && width == Id.FL11_PERFORMANCE_DEFAULT_WIDTH && height == Id.FL11_PERFORMANCE_DEFAULT_HEIGHT;
            }
            else if (preset == PresetType.FL11Extreme)
            {
                isDefaultSettings = SettingsUtils.IsDefaultSettings(SettingsUtils.PREFIX_DX11_EXTREME_SETTINGS) && width == Id.FL11_EXTREME_DEFAULT_WIDTH && height == Id.FL11_EXTREME_DEFAULT_HEIGHT;
            }

            return isDefaultSettings;
        }

        /// <summary>
        /// The stream name stays "custom" unless the current settings match a preset's defaults. In
        /// that case the preset's stream id is used and the settings are flagged as valid. In the
        /// FL9 group the presets are checked in the order Performance, Extreme, Unlimited,
        /// whichever FL9 preset was requested. For example, asking for FL9Extreme with untouched
        /// FL9Performance defaults runs under PresetL9Performance.
        /// </summary>
        public void ExecuteCustomBenchmarkRun( PresetType preset, LaunchType launchType)
        {
            string streamName = "custom";
            Properties.Settings setting = Properties.Settings.Default;
            UiCoreConverter converter = new UiCoreConverter();
            Settings settings = null;

            var testSelection = converter.ConvertTestSelection(setting, launchType);
            bool validCustomSettings = false;

            if (preset == PresetType.FL9Performance || preset == PresetType.FL9Extreme || preset == PresetType.FL9Unlimited )
            {
                settings = converter.ConvertCustomSettings(Properties.Settings.Default, launchType, preset, this, testSelection);

                if (PresetSettingsUsed(PresetType.FL9Performance, launchType))
                {
                    streamName = Id.PresetL9Performance;
                    validCustomSettings = true;
                } else if (PresetSettingsUsed(PresetType.FL9Extreme, launchType))
                {
                    streamName = Id.PresetL9Extreme;
                    validCustomSettings = true;

                    settings = converter.ConvertCustomSettings(Properties.Settings.Default, launchType, PresetType.FL9Extreme, this, testSelection);
                } else if (PresetSettingsUsed(PresetType.FL9Unlimited, launchType))
                {
                    streamName = Id.PresetL9Unlimited;
                    validCustomSettings = true;

                    settings = converter.ConvertCustomSettings(Properties.Settings.Default, launchType, PresetType.FL9Unlimited, this, testSelection);
                }
            }
            else if (preset == PresetType.FL10)
            {
                settings = converter.ConvertCustomSettings(Properties.Settings.Default, launchType, preset, this, testSelection);

                // A fixed frame rate applies only when it is enabled in the settings; 0 turns it
                // off.
                if (Properties.Settings.Default.Slingshot_EnableFixedFps)
                    settings.FixedFps = Properties.Settings.Default.Slingshot_FixedFps;
                else
                    settings.FixedFps = 0;

                if (PresetSettingsUsed(PresetType.FL10, launchType))
                {
                    streamName = Id.PresetL10;
                    validCustomSettings = true;
                }
            }
            else if (preset == PresetType.FL11Performance || preset == PresetType.FL11Extreme)
            {
                settings = converter.ConvertCustomSettings(Properties.Settings.Default, launchType, preset, this, testSelection);

                if (Properties.Settings.Default.Duel_EnableFixedFps)
                    settings.FixedFps = Properties.Settings.Default.Duel_FixedFps;
                else
                    settings.FixedFps = 0;

                if (PresetSettingsUsed(PresetType.FL11Performance, launchType))
                {
                    streamName = Id.PresetL11Performance;
                    validCustomSettings = true;
               }
                else if (PresetSettingsUsed(PresetType.FL11Extreme, launchType))
                {
                    streamName = Id.PresetL11Extreme;
                    validCustomSettings = true;

                    settings = converter.ConvertCustomSettings(Properties.Settings.Default, launchType, PresetType.FL11Extreme, this, testSelection);
                }

            }
            else
            {
                // Presets without a branch above force Developer_RenderMode back to 0 before their
                // settings are converted.
                Properties.Settings.Default.Developer_RenderMode = 0;
                settings = converter.ConvertCustomSettings(Properties.Settings.Default, launchType, preset, this, testSelection);
            }

            // Starts from the minimal XML, adds the selected workloads under the chosen stream
            // name, and copies the preset-match flag to both the builder and the settings.
            var builder = new BenchmarkXmlBuilder();
            builder.SetMinimalInitialXml();
            builder.AppendCustomWorkloadSelection(testSelection, streamName);
            
            builder.ValidCustomSettings = validCustomSettings;
            settings.IsDefaultSettings = validCustomSettings;

            ExecuteBenchmarkRun(builder, settings);
        }

        /// <summary>
        /// Passing null settings falls back to the required settings only. The working directory is
        /// switched to the binary path for the run and restored on both the success and the
        /// exception path. The window state is saved because BenchmarkStarted minimizes the window.
        /// Errors are reported after the loop. Post-processing then runs on the static
        /// BackgroundWorker with the run, builder and settings.
        /// </summary>
        public void ExecuteBenchmarkRun(BenchmarkXmlBuilder builder, Settings uiCustomSettings)
        {
            SimpleErrorHandler.Instance.ClearErrors(ErrorTopic.Run);
            Settings settings = 
                uiCustomSettings != null 
                ? uiCustomSettings 
                : new UiCoreConverter().ConvertRequiredSettings(Properties.Settings.Default);
            builder.SetDefaultOrCustomSettings(settings);

            if (Properties.Settings.Default.Help_ScanSystemInfo)
            {
                SetPleaseWait(true, "systemInfo", false);
            }
            else
            {
                SetPleaseWait(true, "", false);
            }
            // These flags are written by OnBenchmarkRunEvent during the run, so they are reset
            // here before the run begins.
            m_Cancel = false;
            m_WorkloadErrorDetected = false;
            m_WorkloadReturnedErrorMessage = null;
            WindowState previousWindowState = this.WindowState;

            IBenchmarkRun currentRun = BenchmarkUtilityFactory.Instance.CreateBenchmarkRun();
            currentRun.OnBenchmarkRunEvent += OnBenchmarkRunEvent;
            var benchmarkXml = builder.Build(Code.Utils.SelectedGraphicsDeviceCaps(), "gui");
			currentRun.SetBenchmarkXml(XmlUtil.convertToLinqXml(benchmarkXml));
            currentRun.SystemInfo = SystemInfoHolder.SystemInfo;
            string directory = Directory.GetCurrentDirectory();
            try
            {
                Directory.SetCurrentDirectory(VersionNumbers.Instance.BinaryPath);
                do
                {
                    // BenchmarkComplete left Continue false after the previous pass. Without
                    // resetting it, PushFrame would return at once and the loop would spin.
                    m_ThreadedActionDispatcherFrame.Continue = true;
                    currentRun.Run();
                    Dispatcher.PushFrame(m_ThreadedActionDispatcherFrame);
                } while (settings.FullTestLoop && !m_Cancel && !m_WorkloadErrorDetected);

                Directory.SetCurrentDirectory(directory);
            }
            catch (Exception e)
            {
                WindowState = previousWindowState;
                Directory.SetCurrentDirectory(directory);
                m_WorkloadErrorDetected = true;
                HandleError(new WorkloadError(this, MessageCodeEnum.UnspecifiedInternalError, "Unexpected error running tests.", e));
            }
            
            WindowState = previousWindowState;
            if (m_Cancel)
            {
                HandleError(new WorkloadError(this, MessageCodeEnum.WorkloadCancelled, "Test run was cancelled by user.", ""));
            }

            if (m_WorkloadReturnedErrorMessage != null)
            {
                // Focus-loss messages get their own code. Any other workload message is reported
                // as an unspecified internal error.
                if (UICore.Code.Errors.ErrorMessageUtil.IsFocusLostError(m_WorkloadReturnedErrorMessage))
                {
                    HandleError(new WorkloadError(this, MessageCodeEnum.FocusLostWhileRunning, "Window focus lost while running tests.", m_WorkloadReturnedErrorMessage));
                }
                else
                {
                    HandleError(new WorkloadError(this, MessageCodeEnum.UnspecifiedInternalError, "Unexpected error running tests.", m_WorkloadReturnedErrorMessage));
                }
            }

            // The old result is cleared and the overlay switches to its result text before
            // post-processing starts. DoResultPostProcessingReady hides the overlay again.
            m_ResultTabContent.clearResult();
            SetPleaseWait(true, "result", true);

            worker = new BackgroundWorker();
            worker.DoWork += this.DoResultPostProcessing;
            worker.RunWorkerCompleted += this.DoResultPostProcessingReady;
            worker.RunWorkerAsync(new WorkerMessage(currentRun, builder, settings));
        }

        /// <summary>
        /// Immutable bundle passed as the BackgroundWorker argument, so the worker reads nothing
        /// else from the caller's locals.
        /// </summary>
        public class WorkerMessage
        {
            public IBenchmarkRun Run { get; private set; }
            public BenchmarkXmlBuilder Builder { get; private set; }
            public Settings Settings { get; private set; }

            public WorkerMessage(IBenchmarkRun run, BenchmarkXmlBuilder builder, Settings settings)
            {
                Run = run;
                Builder = builder;
                Settings = settings;
            }
        }
		
		/// <summary>
		/// Runs on the UI thread after post-processing. Runs of type FrameOutput stop at hiding the
		/// overlay. Otherwise the result tab is marked as having a result. Then the raw result XML
		/// is shown if that developer option is on, or the result is posted when any automatic
		/// online feature is enabled.
		/// </summary>
		private void DoResultPostProcessingReady(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                SetPleaseWait(false);
                
                Settings s = args.Result as Settings;
                if (s == null || s.LaunchType != LaunchType.FrameOutput)
                {
            		this.m_ResultTabContent.SetHasResult(true, true);

					var online = this.GetOnlineInstructionsFromSettings();
					
					if (Properties.Settings.Default.Developer_ShowResultsAsXML)
					{
          	      		m_ResultFormatter.Format(resultXmlBuilder.Xml);
            	    	m_ResultFormatter.View();
	            	}
	            	else if (online.IsSomeOnlineFeatureEnabled)
	            	{
	                	this.PostResult(online);
	            	}
            	}
            }
            catch (Exception e)
            {
                SimpleErrorHandler.Instance.Handle(new WorkloadError(this, MessageCodeEnum.UnspecifiedInternalError, "Unknown error when processing result.", e));
            }
        }
		
		/// <summary>
		/// Runs on the worker thread. Settings goes into args.Result first, so the completion
		/// handler still gets the launch type if a later step throws. Every exception is caught and
		/// reported. Steps: parse the run XML into a new ResultXmlBuilder, which the completion
		/// handler reads; compute the score; load system info and monitoring data if enabled
		/// (failures are reported and processing continues); build the result; then autosave.
		/// </summary>
		private void DoResultPostProcessing(object sender, DoWorkEventArgs args)
		{
			try
			{
                WorkerMessage message = (WorkerMessage)args.Argument;
                BenchmarkXmlBuilder builder = message.Builder;
				IBenchmarkRun currentRun = message.Run;
                Settings settings = message.Settings;

                args.Result = settings;

				string benchmarkXml = currentRun.GetBenchmarkXml().ToString();
				m_ResultManager.Clear();
                resultXmlBuilder = new ResultXmlBuilder();
                resultXmlBuilder.AddBenchmarkRunResults(benchmarkXml);
                resultXmlBuilder.ValidCustomSettings = builder.ValidCustomSettings;

                m_ResultTabContent.SetMonitoringData(null);

                resultXmlBuilder.Calculate3DMarkScore();

                if (settings.EnableSystemInfoCollect)
                {
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        var stream = new MemoryStream(SystemInfoHolder.SystemInfo.GetUTF8XML());
                        doc.Load(stream);
                        m_ResultTabContent.SystemConfiguration = new Gui.Code.SystemInfo.Configuration(doc, null);
                        m_ResultTabContent.SetMonitoringData(currentRun.MonitoringData);
                    }
                    catch (Exception e)
                    {
                        HandleError(new GeneralError(this, MessageCodeEnum.SystemMonitoringError, "Unexpected error processing monitoring data", e));
                    }
                }

				m_ResultManager.BuildResult(resultXmlBuilder.Xml, SystemInfoHolder.SystemInfo, currentRun);


                // The autosave name is a fixed prefix, a 14-digit local timestamp in
                // yyyyMMddHHmmss format and the result file extension. The invariant culture keeps
                // the digits culture-independent.
                string filename = "3dmark-autosave-" + DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture) + "." + Id.FileNameExtension;

                // Editions other than "basic" get the autosave.
                if (settings.Edition != "basic")
                    m_ResultManager.Save( filename );

			}
			catch (Exception e)
			{
				HandleError(new GeneralError(this, MessageCodeEnum.GeneralError, "Unexpected error processing result data", e));
			}
		}
		/// <summary>
		/// Replaces each "///" with a line feed. Trace for "a///b///": pos 0 finds 1 and appends
		/// "a\n", giving pos 4; then it finds 5 and appends "b\n", giving pos 8, which is the
		/// length, so it returns "a\nb\n". Input with no marker comes back unchanged.
		/// </summary>
		private string DecodeLineFeeds(string s)
		{
			string ret = "";
			int pos = 0;
			while (pos < s.Length)
			{
				int eol = s.IndexOf("///", pos);
				if (eol >= 0)
				{
					ret += s.Substring(pos, eol - pos);
					ret += '\n';
					pos = eol + 3;
				}
				else
				{
					ret += s.Substring(pos);
					pos = s.Length;
				}
			}

			return ret;
		}
		// Benchmark Event
		private void OnBenchmarkRunEvent(object sender, BenchmarkRunEventArgs args)
		{
			// BenchmarkComplete is the only event that releases the nested frame. ExitWorkload and
			// ThreadCancel only set flags, and the loop in ExecuteBenchmarkRun checks them after
			// the frame returns. Minimizing is marshalled through the dispatcher. Other event
			// types are ignored.
			switch (args.m_Type)
			{
				case BenchmarkRunEventArgs.Type.ThreadCancel:
					m_Cancel = true;
					break;

				case BenchmarkRunEventArgs.Type.ExitWorkload:

					m_WorkloadErrorDetected = true;

					if (m_WorkloadReturnedErrorMessage == null)
					m_WorkloadReturnedErrorMessage = DecodeLineFeeds(args.m_Message);
					break;
				
				case BenchmarkRunEventArgs.Type.BenchmarkStarted:
					Dispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(object param) {
                        WindowState = WindowState.Minimized;
					}), null);
					break;
				
				case BenchmarkRunEventArgs.Type.BenchmarkComplete:
					m_ThreadedActionDispatcherFrame.Continue = false;
					break;
			}
		}
		#endregion
		
		
		
		/// <summary>
		/// An empty name from the dialog skips the save. Failures while saving are reported as a
		/// result-save error.
		/// </summary>
		public void SaveAction()
		{
			try
			{
				string filename = ResultManager.SaveFileDialog();
				if (filename.Length > 0) 
					m_ResultManager.Save(filename);
			}
			catch (Exception e)
			{
				HandleError(new GeneralError(this, MessageCodeEnum.ResultSaveError, "Error saving results file", e));
			}
		}
		
		/// <summary>
		/// Matches the TabItem's Name. Every item must be a TabItem, because Cast throws otherwise.
		/// If no name matches, the selection is unchanged.
		/// </summary>
		private void SelectTabByName(string name)
		{
			foreach (TabItem tabItem in TopLevelTabs.Items.Cast<TabItem>())
			{
				if (tabItem.Name == name)
				{
					tabItem.IsSelected = true;
					break;
				}
			}
		}

        /// <summary>
        /// Opens the upgrade link and switches to the tab named "HelpTab".
        /// </summary>
        public void Upgrade()
        {
            UriUtility.OpenUpgradeUri();
            SelectTabByName("HelpTab");
        }


        /// <summary>
        /// Each reset restores the settings under its prefix and selects that preset's default
        /// resolution. These are the values PresetSettingsUsed compares, so after a reset the next
        /// run counts as the preset.
        /// </summary>
        public void ResetToFL9()
        {
            SettingsUtils.ResetSettingsToDefaults(SettingsUtils.PREFIX_DX9_SETTINGS);
            m_AdvancedTabContent.SelectResolution(Id.IceStorm, Id.FL9_DEFAULT_WIDTH, Id.FL9_DEFAULT_HEIGHT);
        }

        public void ResetToFL9Extreme()
        {
            SettingsUtils.ResetSettingsToDefaults(SettingsUtils.PREFIX_DX9_EXTREME_SETTINGS);
            m_AdvancedTabContent.SelectResolution(Id.IceStorm, Id.FL9_EXTREME_DEFAULT_WIDTH, Id.FL9_EXTREME_DEFAULT_HEIGHT);
        }

        public void ResetToFL9Unlimited()
        {
            SettingsUtils.ResetSettingsToDefaults(SettingsUtils.PREFIX_DX9_UNLIMITED_SETTINGS);
            m_AdvancedTabContent.SelectResolution(Id.IceStorm, Id.FL9_UNLIMITED_DEFAULT_WIDTH, Id.FL9_UNLIMITED_DEFAULT_HEIGHT);
            // The Unlimited preset also resets its fixed time step.
            m_AdvancedTabContent.SelectTimeStep(Id.FL9_UNLIMITED_DEFAULT_FIXED_TIMESTEP);
        }


        public void ResetToFL10()
        {
            SettingsUtils.ResetSettingsToDefaults(SettingsUtils.PREFIX_DX10_SETTINGS);
            m_AdvancedTabContent.SelectResolution(Id.CloudGate, Id.FL10_DEFAULT_WIDTH, Id.FL10_DEFAULT_HEIGHT);
        }

        public void ResetToFL11Performance()
        {
            SettingsUtils.ResetSettingsToDefaults(SettingsUtils.PREFIX_DX11_SETTINGS);
            m_AdvancedTabContent.SelectResolution(Id.FireStrike, Id.FL11_PERFORMANCE_DEFAULT_WIDTH, Id.FL11_PERFORMANCE_DEFAULT_HEIGHT);
        }

        public void ResetToFL11Extreme()
        {
            SettingsUtils.ResetSettingsToDefaults(SettingsUtils.PREFIX_DX11_EXTREME_SETTINGS);
            m_AdvancedTabContent.SelectResolution(Id.FireStrike, Id.FL11_EXTREME_DEFAULT_WIDTH, Id.FL11_EXTREME_DEFAULT_HEIGHT);
        }

        /// <summary>
        /// m_AdvancedTabContent is assigned only after InitializeComponent, so an event raised
        /// while the XAML loads finds it null and is dropped.
        /// </summary>
        public void FeatureLevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_AdvancedTabContent != null)
            {
                m_AdvancedTabContent.FeatureLevel_SelectionChanged(sender, e);
            }

        }

        /// <summary>
        /// Updates the edition settings, then takes _previousActive from the saved tab index so the
        /// first slide direction is based on it. The edition goes to each page as an int. All tabs
        /// are collapsed, then shown per edition. Basic and Advanced show Home, Basic, Advanced,
        /// Result and Help. Professional adds Pro, and Developer adds Developer as well. An
        /// unlisted edition leaves every tab collapsed and the title unchanged.
        /// </summary>
        public void InitEdition(bool isInitialActivation)
        {
        	LicenseUtils.UpdatePropertiesSettingsEdition(isInitialActivation);
			
			var tabIndex = Gui.Properties.Settings.Default.App_SelectedTabIndex;
			_previousActive = tabIndex;
            EditionEnum edition = FeatureManager.getInstance().GetEdition();
			
    		if(m_HomeTabContent != null)
    		{
        		m_HomeTabContent.InitEdition((int)edition); 
    		}

			if (m_BasicTabContent != null)
            {
				m_BasicTabContent.InitEdition((int)edition);
			}
			if (m_AdvancedTabContent != null)
            {
                m_AdvancedTabContent.InitEdition((int)edition);
            }
            if (m_ResultTabContent != null)
            {
                m_ResultTabContent.InitEdition((int)edition);
            }
			if (m_ProfessionalTabContent != null)
            {
                m_ProfessionalTabContent.InitEdition((int)edition);
            }
            if (m_HelpTabContent != null)
            {
                m_HelpTabContent.InitEdition((int)edition);
            }


            m_HomeTab.Visibility = Visibility.Collapsed;
            m_BasicTab.Visibility = Visibility.Collapsed;
			m_AdvancedTab.Visibility = Visibility.Collapsed;
            m_ProTab.Visibility = Visibility.Collapsed;
            m_ResultTab.Visibility = Visibility.Collapsed;
            m_HelpTab.Visibility = Visibility.Collapsed;
            m_DeveloperTab.Visibility = Visibility.Collapsed;

            switch (edition)
            {
                case EditionEnum.Basic:
                    this.Title = LocaleSetting.GetLocalizedString("mainWindow.code.title.basicEdition");
                    if (m_BasicTab != null)
					{
                		m_HomeTab.Visibility = Visibility.Visible;
						m_BasicTab.Visibility = Visibility.Visible;
						m_AdvancedTab.Visibility = Visibility.Visible;
                        m_ProTab.Visibility = Visibility.Collapsed;
                        m_ResultTab.Visibility = Visibility.Visible;
                        m_HelpTab.Visibility = Visibility.Visible;
                        m_DeveloperTab.Visibility = Visibility.Collapsed;
					}
                    break;
                case EditionEnum.Advanced:
                    this.Title = LocaleSetting.GetLocalizedString("mainWindow.code.title.advancedEdition");
                    if (m_BasicTab != null)
					{
                		m_HomeTab.Visibility = Visibility.Visible;
						m_BasicTab.Visibility = Visibility.Visible;
                        m_AdvancedTab.Visibility = Visibility.Visible;
						m_ProTab.Visibility = Visibility.Collapsed;
						m_ResultTab.Visibility = Visibility.Visible;
						m_HelpTab.Visibility = Visibility.Visible;
                        m_DeveloperTab.Visibility = Visibility.Collapsed;
					}
                    break;
                case EditionEnum.Professional:
					this.Title = LocaleSetting.GetLocalizedString("mainWindow.code.title.professionalEdition");

                    if (m_BasicTab != null)
					{
                		m_HomeTab.Visibility = Visibility.Visible;
						m_BasicTab.Visibility = Visibility.Visible;
                        m_AdvancedTab.Visibility = Visibility.Visible;
						m_ProTab.Visibility = Visibility.Visible;
						m_ResultTab.Visibility = Visibility.Visible;
						m_HelpTab.Visibility = Visibility.Visible;
                        m_DeveloperTab.Visibility = Visibility.Collapsed;
					}
                    break;


                case EditionEnum.Developer:
                    this.Title = LocaleSetting.GetLocalizedString("mainWindow.code.title.developerEdition");

                    if (m_BasicTab != null)
					{
                		m_HomeTab.Visibility = Visibility.Visible;
						m_BasicTab.Visibility = Visibility.Visible;
                        m_AdvancedTab.Visibility = Visibility.Visible;
						m_ProTab.Visibility = Visibility.Visible;
						m_ResultTab.Visibility = Visibility.Visible;
						m_HelpTab.Visibility = Visibility.Visible;
                        m_DeveloperTab.Visibility = Visibility.Visible;
					}
                    break;

                default: break;
            }

            // The edition tab shows in the Developer edition. It is collapsed when the edition is
            // not forced. A forced non-developer edition leaves its visibility as it was.
            if (m_EditionTab != null)
            {
                if (m_FeatureManager.GetEdition() == EditionEnum.Developer)
                {
                    m_EditionTab.Visibility = Visibility.Visible;
                }
                else if (!m_FeatureManager.IsEditionForced)
                {
                    m_EditionTab.Visibility = Visibility.Collapsed;
                }
            }

            // Basic starts on index 0 and every other edition on index 1. During startup this
            // selection shows without animation, because the tabs are not yet initialized.
            if (edition == EditionEnum.Basic)
            {
				TopLevelTabs.SelectedIndex = 0;
            }
            else
            {
                TopLevelTabs.SelectedIndex = 1;
			}
        }

        /// <summary>
        /// Each chosen non-empty file is loaded into the result manager, and its result XML is
        /// parsed with the XmlResolver switched off so no external resources are fetched. All
        /// documents are then formatted together with their file names and saved. Any exception
        /// stops the whole export and is reported.
        /// </summary>
        public void ExportSaved()
        {
            try
            {
                var filenames = ResultManager.OpenFilesDialog();
                List<XmlDocument> documents = new List<XmlDocument>(filenames.Length);
                foreach (var filename in filenames)
                {
                    if (filename.Length > 0)
                    {
                        m_ResultManager.Load(filename);

                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.XmlResolver = null;
                        xmlDoc.LoadXml(m_ResultManager.Result);
                        documents.Add(xmlDoc);
                    }
                }

                if (documents.Count > 0)
                {
                    m_ResultFormatter.Format(documents, filenames);
                    m_ResultFormatter.Save();
                }
            }
            catch (Exception e)
            {
                HandleError(new GeneralError(this, MessageCodeEnum.ResultExportError, "Exporting result xml failed", e));
            }
        }

        /// <summary>
        /// Re-runs InitEdition so titles and tabs pick up the new language, which also reselects
        /// the starting tab. Labels go back to their captured sizes, undoing any IncreaseFontSizes.
        /// A loaded result is reparsed so its texts are localized again.
        /// </summary>
        public void UpdateLocale()
        {
            this.InitEdition(false);
            this.m_AdvancedTabContent.SettingChanged();
            RestoreFontSizes(this);
            if (m_ResultTabContent != null)
            {
                m_ResultTabContent.UpdateScoreTipText();
            }
            if (m_ResultManager.HasResult)
            {
                m_ResultManager.Reparse();
                m_ResultTabContent.SetHasResult(true, false);
            }

        }
        /// <summary>
        /// Keyed by label instance and filled once by StoreFontSizes from the constructor.
        /// </summary>
        private Dictionary<Label, double> m_labelFontSizes = new Dictionary<Label,double>();
        /// <summary>
        /// Walks the logical tree depth first, recording every Label below elem. Labels reached
        /// only through templates are not in the logical tree and are skipped.
        /// </summary>
        private void StoreFontSizes(FrameworkElement elem)
        {
            foreach (var f in LogicalTreeHelper.GetChildren(elem).OfType<FrameworkElement>())
            {
                StoreFontSizes(f);
            }
            foreach (var l in LogicalTreeHelper.GetChildren(elem).OfType<Label>())
            {
                m_labelFontSizes[l] = l.FontSize;
                
            }
        }
        /// <summary>
        /// Only labels captured by StoreFontSizes are changed. Labels created later keep their
        /// current size.
        /// </summary>
        public void RestoreFontSizes(FrameworkElement elem)
        {
            foreach (var f in LogicalTreeHelper.GetChildren(elem).OfType<FrameworkElement>())
            {
                RestoreFontSizes(f);
            }
            foreach (var l in LogicalTreeHelper.GetChildren(elem).OfType<Label>())
            {
                if( m_labelFontSizes.ContainsKey(l))
                    l.FontSize = m_labelFontSizes[l];
            }

        }

        /// <summary>
        /// Raises only labels smaller than minSize. With minSize 12, a 10-point label becomes 12
        /// and a 14-point label stays 14.
        /// </summary>
        public void IncreaseFontSizes(FrameworkElement elem, double minSize)
        {
            foreach (var f in LogicalTreeHelper.GetChildren(elem).OfType<FrameworkElement>())
            {
                IncreaseFontSizes(f, minSize);
            }
            foreach (var l in LogicalTreeHelper.GetChildren(elem).OfType<Label>())
            {
                if( l.FontSize < minSize)
                    l.FontSize = minSize;
            }

        }
        #region Version check

        /// <summary>
        /// The request runs off the UI thread so a slow server does not block startup.
        /// </summary>
        private void VersionCheck()
        {
            Thread worker = new Thread(VersionCheckWorkerEntryPoint);
            worker.Start();
        }

        /// <summary>
        /// Builds the query from version numbers and the locale, waits up to 10,000 ms, and decodes
        /// the body with the response's character set. The parsed XML must have a /response root
        /// whose status is "ok" and which has update_available and url children. A non-ok status
        /// stores an error, and VersionCheckResult is still invoked. Any exception, such as a
        /// timeout, a missing node or a value Convert.ToBoolean rejects, stores its message and
        /// skips VersionCheckResult.
        /// </summary>
        private void VersionCheckWorkerEntryPoint()
        {
            try
            {
                string url = "https://www.benchmark-updates.example/messaging/3dm/application_update?" +
                    "benchmark_version=" + VersionNumbers.Instance.UiVersion + "&" +
                    "ui_version=" + VersionNumbers.Instance.UiVersion + "&" +
                    "systeminfo_version=" + VersionNumbers.Instance.SystemInfoVersion + "&" +
                    LocaleHolder.Instance.CurrentLocaleUriAttribute;

                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);

                req.Timeout = 10000;
                string Xresponse;
                using (HttpWebResponse response = (HttpWebResponse)req.GetResponse())
                {
                    System.Text.Encoding enc = System.Text.Encoding.GetEncoding(response.CharacterSet);
                    using (StreamReader sr = new StreamReader(response.GetResponseStream(), enc))
                    {
                        Xresponse = sr.ReadToEnd();
                    }
                }

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(Xresponse);

                XmlNode root = doc.SelectSingleNode("/response");
                XmlAttribute root_status = root.Attributes["status"];
                if (root_status.Value == "ok")
                {
                    string update_available = root.SelectSingleNode("update_available").InnerText;
                    m_updateAvailable = Convert.ToBoolean(update_available);
                    m_updateUrl = root.SelectSingleNode("url").InnerText;
                }
                else
                {
                    m_versionCheckError = "Server returned not ok status:" + root_status.Value;
                }
                this.Dispatcher.Invoke(new VoidDelegate(this.VersionCheckResult));

            }
            catch (Exception e)
            {
                m_versionCheckError = e.Message;
            }
        }

        /// <summary>
        /// Runs on the UI thread. A launch with "-updateurl" forces the dialog, with the URL taken
        /// from args[2]. The dialog opens only for a well-formed URI string.
        /// </summary>
        private void VersionCheckResult()
        {
            bool bJustUpdated = (Environment.GetCommandLineArgs() != null    
                && Environment.GetCommandLineArgs().Contains("-updateurl"));
           
            if (m_updateAvailable || bJustUpdated)
            {
                if (bJustUpdated == true)
                {
                    m_updateUrl = Environment.GetCommandLineArgs()[2];
                }

                if (Uri.IsWellFormedUriString(m_updateUrl, UriKind.RelativeOrAbsolute))
                {
                    Upgrade3DMark11.ShowDialog( m_updateUrl );
                }
            }
        }
        private delegate void VoidDelegate();


        #endregion

        private void WatermarkTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// These getters read the professional tab's inputs for the launch settings. They return an
        /// empty string, or false, when that tab's content has not been assigned.
        /// </summary>
        public string GetOutputFile()
        {
            string retVal = "";
            if (m_ProfessionalTabContent != null)
            {
                retVal = m_ProfessionalTabContent.OutputFile.Text;
            }
            return retVal;
        }

        public Boolean GetSingleFrameMode()
        {
            Boolean retVal = false;
            if (m_ProfessionalTabContent != null)
            {
                retVal = (Boolean)m_ProfessionalTabContent.SingleFrameMode.IsChecked;
            }
            return retVal;
        }

        public string GetFrameNumber()
        {
            string retVal = "";
            if (m_ProfessionalTabContent != null)
            {
                retVal = m_ProfessionalTabContent.FrameNumber.Text;
            }
            return retVal;
        }

        public string GetFrameSequenceBegin()
        {
            string retVal = "";
            if (m_ProfessionalTabContent != null)
            {
                retVal = m_ProfessionalTabContent.FrameSequenceBegin.Text;
            }
            return retVal;
        }

        public string GetFrameSequenceEnd()
        {
            string retVal = "";
            if (m_ProfessionalTabContent != null)
            {
                retVal = m_ProfessionalTabContent.FrameSequenceEnd.Text;
            }
            return retVal;
        }

        public string GetFixedFps()
        {
            string retVal = "";
            if (m_ProfessionalTabContent != null)
            {
                retVal = m_ProfessionalTabContent.FixedFps.Text;
            }
            return retVal;
        }

        /// <summary>
        /// Written by DoResultPostProcessing on the worker thread and read by
        /// DoResultPostProcessingReady on the UI thread after the worker completes.
        /// </summary>
        UICore.Code.ResultXmlBuilder resultXmlBuilder;

		public bool animate = true;

        TabItem m_BasicTab;
        TabItem m_AdvancedTab;
        TabItem m_ProTab;
        TabItem m_ResultTab;
        TabItem m_HelpTab;
        TabItem m_DeveloperTab;
		TabItem m_EditionTab;
        TabItem m_HomeTab;
		
		TabBasic m_BasicTabContent;
        TabAdvanced m_AdvancedTabContent;
		TabProfessional m_ProfessionalTabContent;
		TabResult m_ResultTabContent;
        TabHelp m_HelpTabContent;
		TabEdition m_EditionTabContent;
        TabDeveloper m_DeveloperTabContent;
        TabHome m_HomeTabContent;

		/// <summary>
		/// _active is the index of the shown tab, or -1 before the first one. _previousActive is
		/// the last hidden tab, or the saved index from InitEdition, and is used for the slide
		/// direction.
		/// </summary>
		int _active = -1;
        int _previousActive = -1;

        /// <summary>
        /// Static, so it is shared by every window instance. Each run replaces it with a new
        /// worker.
        /// </summary>
        private static BackgroundWorker worker;
    }
}
