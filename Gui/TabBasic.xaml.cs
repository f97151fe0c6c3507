/*
 * Drives a WPF tab with three expandable feature panels, three benchmark run buttons and an
 * all-tests button, each gated by feature level and edition. Clicking a feature button routes
 * through handleActiveButton, which keeps one panel open in _active, animates the previous one
 * closed and maps each button to its header and description through getTitle and getPanel. The run
 * handlers read the persisted Settings to pick a preset on a BenchmarkXmlBuilder, then hand it to
 * the window given to init. InitDemosAndTests and InitEdition set which run and settings buttons
 * are enabled, and checkExtremePreset swaps backgrounds and localized text to match the chosen
 * presets.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using Artefact.Animation;
using Gui.Code;
using UICore.Code;
using Gui.Properties;

namespace Gui
{
	/// <summary>
	/// Interaction logic for TabBasic.xaml
	/// </summary>
	public partial class TabBasic : UserControl
	{
		MainWindow mainWindow = null;
		/// <summary>
		/// The feature button whose panel is open. It is null only before the first
		/// handleActiveButton call, and hide() leaves it set so the same panel can be reopened
		/// later.
		/// </summary>
		Button _active = null;

		// ********************************** INITIAL *******************************
		private void OnControlLoaded(object sender, RoutedEventArgs e)
		{
			// Loading opens a panel, applies preset visuals and then level gating; init repeats
			// two of these steps, and each one recomputes its result from the current settings.
			initializePanelFader();
			checkExtremePreset();
			InitDemosAndTests();
		}

		public void init(MainWindow window)
		{
			// mainWindow stays null until init runs, so the run and upgrade handlers depend on it
			// being called first.
			this.mainWindow = window;
			InitDemosAndTests();
			this.initializePanelFader();
		}

		public TabBasic()
		{
			this.InitializeComponent();
		}

		private void initializePanelFader()
		{
			// With no panel open yet, FeatureButton11 becomes the default; otherwise the current
			// panel is shown again, which replays its opening animation because toggleDescription
			// resets opacity to 0.
			if (_active == null)
				handleActiveButton(FeatureButton11);
			else
				handleActiveButton(_active);
		}

		private void RunButton_Click(object sender, RoutedEventArgs e)
		{
            BenchmarkXmlBuilder builder = new BenchmarkXmlBuilder();
			
			Properties.Settings settings = Properties.Settings.Default;

            // The buttons are matched by reference. For IceStorm, Extreme wins when both Extreme
            // and Unlimited are set, and Performance is used when neither is; the first argument
            // is that test's demo setting.
            if (sender == runIceStorm)
            {
                if (settings.IceStorm_Extreme)
                    builder.SetInitialXmlRunIceStormExtreme(settings.IceStorm_IsDemoChecked, "default");
                else if (settings.IceStorm_Unlimited)
                    builder.SetInitialXmlRunIceStormUnlimited(settings.IceStorm_IsDemoChecked, "default");
                else
                    builder.SetInitialXmlRunIceStormPerformance(settings.IceStorm_IsDemoChecked, "default");
            }

            // runSlingshot builds through SetInitialXmlRunCloudGate, using the Slingshot demo
            // setting.
            if (sender == runSlingshot)
                builder.SetInitialXmlRunCloudGate(settings.Slingshot_IsDemoChecked, "default");

            // runDuelPerformance uses the FireStrike builders: Extreme when Duel_Extreme is set,
            // otherwise Performance.
            if (sender == runDuelPerformance)
            {
                if (settings.Duel_Extreme)
                    builder.SetInitialXmlRunFireStrikeExtreme(settings.Duel_IsDemoChecked, "default");
                else
                    builder.SetInitialXmlRunFireStrikePerformance(settings.Duel_IsDemoChecked, "default");
            }

			mainWindow.ExecuteBenchmarkRun(builder, null);
		}
		// ********************************** END CONSTRUCTOR *******************************

		private void UpgradeButton_Click(object sender, RoutedEventArgs e)
		{
			mainWindow.Upgrade();
		}

		private void RunBenchmarkMain_Click(object sender, RoutedEventArgs e)
		{

            BenchmarkXmlBuilder builder = new BenchmarkXmlBuilder();
			// These use the same thresholds as InitDemosAndTests: an index of 3 or more sets
			// FL10Enabled, and 5 or more sets FL11Enabled. For example, index 4 gives FL10Enabled
			// true and FL11Enabled false.
			bool FL10Enabled = Gui.Properties.Settings.Default.Developer_FeatureLevelIndex >= 3;
			bool FL11Enabled = Gui.Properties.Settings.Default.Developer_FeatureLevelIndex >= 5;

			// Developer_SkipDemos picks the no-demo variant; apart from the two feature-level
			// flags, the boolean arguments are passed as false in both calls.
			if (Gui.Properties.Settings.Default.Developer_SkipDemos)
				builder.SetInitialXmlRunAllNoDemos(false, false, FL10Enabled, FL11Enabled, false);
			else
				builder.SetInitialXmlRunAll(false, false, FL10Enabled, FL11Enabled, false);
			
			mainWindow.ExecuteBenchmarkRun(builder, null);
		}

		private void RunBenchmarkHover(object sender, RoutedEventArgs e)
		{
			// sender is ignored, so all three run buttons switch together. Any event other than
			// MouseEnter counts as leaving. SetResourceReference keeps a live link to the named
			// resource rather than copying its current value.
			if (e.RoutedEvent == Mouse.MouseEnterEvent)
			{
				runIceStorm.SetResourceReference(Button.BackgroundProperty, "FMButtonHoverBg");
				runSlingshot.SetResourceReference(Button.BackgroundProperty, "FMButtonHoverBg");
				runDuelPerformance.SetResourceReference(Button.BackgroundProperty, "FMButtonHoverBg");
			}
			else
			{
				runIceStorm.SetResourceReference(Button.BackgroundProperty, "FMButtonBg");
				runSlingshot.SetResourceReference(Button.BackgroundProperty, "FMButtonBg");
				runDuelPerformance.SetResourceReference(Button.BackgroundProperty, "FMButtonBg");
			}
		}

		// ******************************** CONSOLE FUNCTION ************************
		private void FeatureButton_Click(object sender, RoutedEventArgs e)
		{
			Button tapped = (Button)sender;
			handleActiveButton(tapped);
		}

		private void FeatureButtonHover(object sender, RoutedEventArgs e)
		{
			Button tapped = (Button)sender;
			// The arrow is looked up by name in the hovered button's own template instance.
			FrameworkElement arrow = (FrameworkElement)tapped.Template.FindName("arrow", tapped);

			// Entering the active button gives a full-opacity arrow and the bright title. Entering
			// any other button gives a half-opacity arrow and a darker orange title. On leave,
			// only inactive buttons are reset, so the active one keeps its highlight.
			if(e.RoutedEvent == Mouse.MouseEnterEvent)
			{
				if(tapped == _active)
				{
					hideShowArrow(arrow, true, true);
					hideShowTitle(tapped, true, true);
				}
				else
				{
					hideShowTitle(tapped, true, false);
					hideShowArrow(arrow, true, false);
				}
			}
			else if (tapped != _active)
			{
				hideShowArrow(arrow, false);
				hideShowTitle(tapped, false, true);
			}
		}

		private void hideShowArrow(FrameworkElement target, bool show, bool full = false)
		{
			target.NormalizeTransformGroup();
			// A centered origin keeps the arrow scaling and moving around its middle.
			target.RenderTransformOrigin = new Point(.5, .5);

			if (show)
			{
				// Showing fades to 1 or 0.5 over 0.15 s and slides to offset (0, 32) over 0.35 s.
				// Hiding fades to 0 after a 0.25 s delay and slides back to (0, 0) over 0.4 s.
				if (full)
					target.AutoAlphaTo(1, .15, AnimationTransitions.QuadEaseOut);
				else
					target.AutoAlphaTo(.5, .15, AnimationTransitions.QuadEaseOut);
				target.OffsetTo(0, 32, .35, AnimationTransitions.BackEaseOut);
			}
			else
			{
				target.AutoAlphaTo(0, .15, AnimationTransitions.QuadEaseOut, 0.25d);
				target.OffsetTo(0, 0, .4, AnimationTransitions.BackEaseIn);
			}
		}

		private void hideShowTitle(FrameworkElement target, bool show, bool full = false)
		{
			if(show)
			{
				// Colors are ARGB hex. #FFfd7d16 is opaque 253,125,22, the same color
				// hideShowPanel uses for the active border; #FF333333 is the resting title color.
				if (full)
					ArtefactAnimator.AddEase(getTitle(target), TextBlock.ForegroundProperty, Gui.Code.Utils.GetColorFromHexa("#FFfd7d16"), .35, AnimationTransitions.QuadEaseOut);
				else
					ArtefactAnimator.AddEase(getTitle(target), TextBlock.ForegroundProperty, Gui.Code.Utils.GetColorFromHexa("#FFbd5501"), .35, AnimationTransitions.QuadEaseOut);
			}
			else					
				ArtefactAnimator.AddEase(getTitle(target), TextBlock.ForegroundProperty, Gui.Code.Utils.GetColorFromHexa("#FF333333"), .35, AnimationTransitions.QuadEaseOut);
		}



		private void handleActiveButton(Button target)
		{
			// The previous panel is closed only when it differs from the target, so clicking the
			// open button again replays its opening without first closing it.
			if (_active != null && _active != target)
				hideShowPanel(false, _active);

			_active = target;
			hideShowPanel(true, _active);
		}

		private void hideShowPanel(bool show, Button target)
		{
			if (show)
			{
				// Thickness(1,1,1,1) equals the Thickness(1) of the hide branch, so the visible
				// change comes from the border brush alpha: 255 when shown and 0 when hidden, in
				// the same color.
				ArtefactAnimator.AddEase(target, Button.BorderThicknessProperty, new Thickness(1, 1, 1, 1), .5, AnimationTransitions.QuadEaseOut);
				ArtefactAnimator.AddEase(target.Template.FindName("Border", target), Border.BorderBrushProperty, new SolidColorBrush(new Color() { A = 255, R = 253, G = 125, B = 22 }), .35, AnimationTransitions.QuadEaseOut);
				hideShowTitle(target, true, true);
				
				FrameworkElement arrow = (FrameworkElement)target.Template.FindName("arrow", target);
				// Only this show path checks the template arrow for null before animating it.
				if(arrow != null)
					hideShowArrow(arrow, true, true);
				toggleDescription(getPanel(target), true);
			}
			else
			{
				ArtefactAnimator.AddEase(target, Button.BorderThicknessProperty, new Thickness(1), .5, AnimationTransitions.QuadEaseOut);
				ArtefactAnimator.AddEase(target.Template.FindName("Border", target), Border.BorderBrushProperty, new SolidColorBrush(new Color() { A = 0, R = 253, G = 125, B = 22 }), .35, AnimationTransitions.QuadEaseOut);
				hideShowTitle(target, false, true);
				
				FrameworkElement arrow = (FrameworkElement)target.Template.FindName("arrow", target);
				hideShowArrow(arrow, false);
				toggleDescription(getPanel(target), false);
			}	
		}

		private void toggleDescription(FrameworkElement target, bool show)
		{
			// New brushes are built on every call, so a running animation never shares a brush
			// with a new one. br1 starts with StartPoint equal to EndPoint at (1,0), and br2
			// covers only the bottom tenth, from (1,0.9) to (1,1). Both stay at x = 1, so the
			// gradient runs vertically.
			LinearGradientBrush br1 = new LinearGradientBrush(); br1.StartPoint = new Point(1, 0); br1.EndPoint = new Point(1, 0);
			br1.GradientStops.Add(new GradientStop(Colors.Black, 0));
			br1.GradientStops.Add(new GradientStop(Colors.Transparent, 1));

			LinearGradientBrush br2 = new LinearGradientBrush(); br2.StartPoint = new Point(1, 0.9); br2.EndPoint = new Point(1, 1);
			br2.GradientStops.Add(new GradientStop(Colors.Black, 0));
			br2.GradientStops.Add(new GradientStop(Colors.Transparent, 1));


			target.NormalizeTransformGroup();
			target.RenderTransformOrigin = new Point(0, 0);
			if (show)
			{
				// The panel is made visible at opacity 0 and faded in after 0.4 s while the br1
				// mask stretches to (1,0.99) to (1,1). The black-to-transparent edge therefore
				// sweeps down the panel to reveal it.
				target.OpacityMask = br1;
				target.Opacity = 0;
				target.Visibility = Visibility.Visible;
				
				ArtefactAnimator.AddEase(br1, LinearGradientBrush.EndPointProperty, new Point(1, 1), .45, AnimationTransitions.CubicEaseOut, .4);
				ArtefactAnimator.AddEase(br1, LinearGradientBrush.StartPointProperty, new Point(1, .99), .55, AnimationTransitions.CubicEaseOut, .4);
				// The 0.4 s delay lets the closing panel's fade mostly finish first: it starts at
				// 0.35 s and lasts 0.15 s, ending at 0.5 s.
				target.AlphaTo(1, .15, AnimationTransitions.QuadEaseOut, .4);
			}
			else
			{

				target.OpacityMask = br2;

				// Visibility becomes Hidden only once the fade completes, so the fade stays
				// visible. Hidden, unlike Collapsed, keeps the panel's layout space.
				target.AlphaTo(0, .15, AnimationTransitions.QuadEaseOut, .35).OnComplete(delegate(EaseObject eo, double p) 
				{
					target.Visibility = Visibility.Hidden;
				});

				// br2 collapses both points to (1,0) over 0.3 to 0.4 s, wiping the mask up while
				// the panel fades.
				ArtefactAnimator.AddEase(br2, LinearGradientBrush.EndPointProperty, new Point(1, 0), .4, AnimationTransitions.CubicEaseOut, 0);
				ArtefactAnimator.AddEase(br2, LinearGradientBrush.StartPointProperty, new Point(1, 0), .3, AnimationTransitions.CubicEaseOut, 0);
			}


		}

		private FrameworkElement getPanel(FrameworkElement target)
		{
			// FeatureButton9 and FeatureButton10 map to their own panels; any other element,
			// including FeatureButton11, falls through to the 11 panel. getTitle follows the same
			// rule.
			if (target == FeatureButton9)
				return FeatureDescription9;
			else if (target == FeatureButton10)
				return FeatureDescription10;

			return FeatureDescription11;
		}

		private FrameworkElement getTitle(FrameworkElement target)
		{
			if (target == FeatureButton9)
				return FeatureButton9Header;
			else if (target == FeatureButton10)
				return FeatureButton10Header;

			return FeatureButton11Header;
		}

		public void hide()
		{
			// This closes the open panel but keeps _active, so the next initializePanelFader
			// reopens that same panel.
			hideShowPanel(false, _active);
		}
		// ******************************** END CONSOLE FUNCTION ************************


		private void l11_extreme_Click(object sender, RoutedEventArgs e)
		{
			// Clicking this option clears l9_unlimited, keeping the two options exclusive.
			// checkExtremePreset then reads the preset from Settings, not from the checkboxes.
			this.l9_unlimited.IsChecked = false;
			checkExtremePreset();
		}

		private void l11_unlimited_Click(object sender, RoutedEventArgs e)
		{
			this.l9_extreme.IsChecked = false;
			checkExtremePreset();
		}

		private void checkExtremePreset()
		{
			// Here Unlimited is checked before Extreme. The outgoing background fades over 0.65 s
			// and the incoming one over 0.35 s, and the header and description texts are swapped
			// to the matching localized strings.
			if(Gui.Properties.Settings.Default.IceStorm_Unlimited)
			{
				this.FeatureButton9ExtremeBg.AutoAlphaTo(0, .65, AnimationTransitions.QuadEaseOut);
				this.FeatureButton9UnlimitedBg.AutoAlphaTo(1, .35, AnimationTransitions.QuadEaseOut);

				FeatureButton9Header.Text = LocaleSetting.GetLocalizedString("tab.basic.test.icestorm.header.unlimited");
			    FeatureButton9Text.Text = LocaleSetting.GetLocalizedString("tab.basic.test.icestorm.description.unlimited");
			}
			else if(Gui.Properties.Settings.Default.IceStorm_Extreme)
			{
				this.FeatureButton9UnlimitedBg.AutoAlphaTo(0, .65, AnimationTransitions.QuadEaseOut);
				this.FeatureButton9ExtremeBg.AutoAlphaTo(1, .35, AnimationTransitions.QuadEaseOut);

				FeatureButton9Header.Text = LocaleSetting.GetLocalizedString("tab.basic.test.icestorm.header.extreme");
				FeatureButton9Text.Text = LocaleSetting.GetLocalizedString("tab.basic.test.icestorm.description.extreme");
			}
			else
			{
				this.FeatureButton9ExtremeBg.AutoAlphaTo(0, .65, AnimationTransitions.QuadEaseOut);
				this.FeatureButton9UnlimitedBg.AutoAlphaTo(0, .65, AnimationTransitions.QuadEaseOut);

				FeatureButton9Header.Text = LocaleSetting.GetLocalizedString("tab.basic.test.icestorm.header");
				FeatureButton9Text.Text = LocaleSetting.GetLocalizedString("tab.basic.test.icestorm.description");
			}

			// FireStrike has only an Extreme background, faded in over 0.25 s or out over 0.65 s.
			if(Gui.Properties.Settings.Default.Duel_Extreme)
			{
				this.FeatureButton11ExtremeBg.AutoAlphaTo(1, .25, AnimationTransitions.QuadEaseOut);

				FeatureButton11Header.Text = LocaleSetting.GetLocalizedString("tab.basic.test.firestrike.header.extreme");
				FeatureButton11Text.Text = LocaleSetting.GetLocalizedString("tab.basic.test.firestrike.description.extreme");
			}
			else
			{
				this.FeatureButton11ExtremeBg.AutoAlphaTo(0, .65, AnimationTransitions.QuadEaseOut);

				FeatureButton11Header.Text = LocaleSetting.GetLocalizedString("tab.basic.test.firestrike.header");
				FeatureButton11Text.Text = LocaleSetting.GetLocalizedString("tab.basic.test.firestrike.description");
			}
		}

		public void FeatureLevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			InitDemosAndTests();
		}

		public void InitDemosAndTests()
		{
			Properties.Settings settings = Properties.Settings.Default;


			// L9ValidationBox is always hidden; IceStorm has no level requirement here.
			L9ValidationBox.Visibility = Visibility.Hidden;


			// If the level is too low, the two buttons are disabled and the validation box is
			// shown. For example, index 3 enables Slingshot but disables Duel and shows
			// L11ValidationBox.
			bool FL11Enabled = settings.Developer_FeatureLevelIndex >= 5;
			this.runDuelPerformance.IsEnabled = FL11Enabled;
			this.SettingsDuel.IsEnabled = FL11Enabled;
			L11ValidationBox.Visibility = Visibility.Hidden;
			if (!FL11Enabled)
			{
				this.runDuelPerformance.IsEnabled = false;
				this.SettingsDuel.IsEnabled = false;
				L11ValidationBox.Visibility = Visibility.Visible;
			}

			bool FL10Enabled = settings.Developer_FeatureLevelIndex >= 3;
			this.runSlingshot.IsEnabled = FL10Enabled;
			this.SettingsSlingShot.IsEnabled = FL10Enabled;
			L10ValidationBox.Visibility = Visibility.Hidden;
			if(!FL10Enabled)
			{
				this.runSlingshot.IsEnabled = false;
				this.SettingsSlingShot.IsEnabled = false;
				L10ValidationBox.Visibility = Visibility.Visible;
			}


			// A basic edition overrides level gating and disables all three run and settings
			// buttons, but leaves the validation boxes as computed above.
			if (FeatureManager.getInstance().IsEditionBasic)
			{
				runIceStorm.IsEnabled = false;
				runSlingshot.IsEnabled = false;
				runDuelPerformance.IsEnabled = false;
				SettingsIceStorm.IsEnabled = false;
				SettingsSlingShot.IsEnabled = false;
				SettingsDuel.IsEnabled = false;
			}
		}

		public void InitEdition(int edition)
		{
			// Every edition starts from this state: the upgrade offer is hidden, all buttons are
			// enabled and tooltips are cleared, so a previous Basic state does not linger.
			QuickUpgradePanel.Visibility = Visibility.Hidden;
			ScoreHeader.Visibility = Visibility.Hidden;

			this.runIceStorm.IsEnabled = true;
			this.runSlingshot.IsEnabled = true; 
			this.runDuelPerformance.IsEnabled = true;

			this.SettingsIceStorm.IsEnabled = true;
			this.SettingsSlingShot.IsEnabled = true;
			this.SettingsDuel.IsEnabled = true;


			this.SettingsIceStorm.ToolTip = null;
			this.SettingsSlingShot.ToolTip = null;
			this.SettingsDuel.ToolTip = null;


			// This is called after everything is re-enabled, so level gating is applied afresh.
			// Basic then disables all tests and shows the upgrade offer, while the paid
			// editions and any other value keep the level-based state.
			InitDemosAndTests();

			// edition is compared against EditionEnum values cast to int. Basic disables all tests
			// again and gives each settings button the same localized tooltip.
			switch (edition) 
			{
			case (int)EditionEnum.Advanced:
			case (int)EditionEnum.Professional:
			case (int)EditionEnum.Developer:
				break;
			case (int)EditionEnum.Basic:
				QuickUpgradePanel.Visibility = Visibility.Visible;
				ScoreHeader.Visibility = Visibility.Visible;


				this.runIceStorm.IsEnabled = false;
				this.runSlingshot.IsEnabled = false;
				this.runDuelPerformance.IsEnabled = false;

				this.SettingsIceStorm.IsEnabled = false;
				this.SettingsSlingShot.IsEnabled = false;
				this.SettingsDuel.IsEnabled = false;


				this.SettingsIceStorm.ToolTip = LocaleSetting.GetLocalizedString("tab.advanced.tooltip.basic");
				this.SettingsSlingShot.ToolTip = LocaleSetting.GetLocalizedString("tab.advanced.tooltip.basic");
				this.SettingsDuel.ToolTip = LocaleSetting.GetLocalizedString("tab.advanced.tooltip.basic");

				break;
			}
		}
	}
}
