/*
 * WPF tab that edits the advanced benchmark settings for three panels, suffixed 9, 10 and 11, each
 * reading and writing values in Properties.Settings.Default. The feature buttons pick one panel at
 * a time: handleActiveButton hides the previous panel and shows the new one through hideShowPanel,
 * which runs the Artefact animations and then refreshes validation and run-button state. Most edit
 * handlers store a value and call SettingChanged, which saves the settings and shows a validation
 * box for each panel unless its settings match a default preset at that preset's resolution.
 * Developer_FeatureLevelIndex gates the level-10 and level-11 test controls. init must receive the
 * main window before any upgrade, reset or run button is used, since those handlers delegate to
 * it.
 */
using Gui.Properties;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Artefact.Animation;

using UICore.Code;
using Gui.Code;
using System.Globalization;

namespace Gui
{
    /// <summary>
    /// Interaction logic for TabAdvanced.xaml
    /// </summary>
    public partial class TabAdvanced : UserControl
    {
        #region Variables

        /// <summary>
        /// Upper bound for every fixed-FPS value: the text box clamps to it and the increase
        /// buttons stop at it, so 999 plus one stays 999.
        /// </summary>
        private int MAX_FPS = 999;

        /// <summary>
        /// Set only by init; the upgrade, reset and run handlers call through it, so they need init
        /// to have run first.
        /// </summary>
        private MainWindow mainWindow;
        /// <summary>
        /// Feature button whose panel is currently shown; null until initializePanelFader first
        /// runs, which then selects FeatureButton9.
        /// </summary>
        private Button _active;

        #endregion

        #region Constructors

        public TabAdvanced()
        {
            InitializeComponent();
        }

        #endregion

        #region User Interface

        /// <summary>
        /// Runs when the control is loaded, after the named elements exist, so it can safely
        /// re-apply the panel selection and the feature-level gating of the test check boxes.
        /// </summary>
        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            initializePanelFader();
            InitDemosAndTests();

            // At index 3 or below the MSAA control of the level-10 panel is hidden and the
            // anti-aliasing mode is forced to 1; index exactly 3 still enables the level-10 tests
            // in InitDemosAndTests, so that case enables the tests but hides this control.
            if (Properties.Settings.Default.Developer_FeatureLevelIndex <= 3)
            {
                l10msaa.Visibility = Visibility.Collapsed;
                Properties.Settings.Default.Slingshot_AntiAliasingMode = 1;
            }
            else
            {
                l10msaa.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Entry point from the main window. The order matters: gating and labels are set first,
        /// then the panel is shown, whose SettingChanged call fades the validation boxes in; the
        /// three calls after that hide them again with zero duration so the tab starts without
        /// them.
        /// </summary>
        public void init(MainWindow window)
        {
            mainWindow = window;
            InitDemosAndTests();

            UpdateSliderLabels();

            initializePanelFader();
            showHideValidationBox(L9ValidationBox, false, 0.0);
            showHideValidationBox(L10ValidationBox, false, 0.0);
            showHideValidationBox(L11ValidationBox, false, 0.0);
            // A stored render mode above zero selects off-screen mode, which also rewrites that
            // setting to the unlimited default value and turns on fixed FPS for the level-9 panel.
            ChangeRenderMode(Properties.Settings.Default.Developer_RenderMode > 0);
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// First call selects the level-9 panel; later calls replay the show animation for the
        /// button already active, which also re-runs SettingChanged and SetRunButtonStates through
        /// hideShowPanel.
        /// </summary>
        private void initializePanelFader()
        {
            if (_active == null) handleActiveButton(FeatureButton9);
            else handleActiveButton(_active);
        }

        private void UpgradeButton_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.Upgrade();
        }

        /// <summary>
        /// The level-10 flag needs feature level index 3 or more and the level-11 flag index 5 or
        /// more, the same thresholds InitDemosAndTests uses to enable those panels' tests.
        /// </summary>
        private void RunBenchmarkMain_Click(object sender, RoutedEventArgs e)
        {

            bool FL10Enabled = Properties.Settings.Default.Developer_FeatureLevelIndex >= 3;
            bool FL11Enabled = Properties.Settings.Default.Developer_FeatureLevelIndex >= 5;

            BenchmarkXmlBuilder builder = new BenchmarkXmlBuilder();
        
            // Developer_SkipDemos selects the builder variant without demos; the remaining boolean
            // arguments are passed as false in both cases.
            if (Properties.Settings.Default.Developer_SkipDemos)
            {
                builder.SetInitialXmlRunAllNoDemos(false, false, FL10Enabled, FL11Enabled, false);
            }
            else
            {
                builder.SetInitialXmlRunAll(false, false, FL10Enabled, FL11Enabled, false);
            }


            mainWindow.ExecuteBenchmarkRun(builder, null);
        }

        private void FeatureButton_Click(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;
            handleActiveButton(button);
        }

        /// <summary>
        /// Handles both mouse enter and leave. On enter the active button gets the full-strength
        /// arrow and title colour and any other button gets the half-strength ones; on leave only a
        /// non-active button is reset, so the active one keeps its highlight.
        /// </summary>
        private void FeatureButtonHover(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;
            FrameworkElement arrow = (FrameworkElement)button.Template.FindName("arrow", button);
         
            if (e.RoutedEvent == Mouse.MouseEnterEvent)
            {
                if (button == _active)
                {
                    hideShowArrow(arrow, true, true);
                    hideShowTitle(button, true, true);
                }
                else
                {
                    hideShowTitle(button, true, false);
                    hideShowArrow(arrow, true, false);
                }
            }
            else
            {
                if (button != _active)
                {
                    hideShowArrow(arrow, false);
                    hideShowTitle(button, false, true);
                }
            }
        }

        /// <summary>
        /// With show set, the arrow fades to full opacity, or to 0.5 when full is false, over 0.15
        /// s and moves to an offset of (0, 5) with a back ease over 0.35 s. On hide it moves to (0,
        /// -15) over 0.40 s while the fade to zero waits 0.25 s, so the arrow is already travelling
        /// before it disappears.
        /// </summary>
        private void hideShowArrow(FrameworkElement target, bool show, bool full = false)
        {
            target.NormalizeTransformGroup();
            // Centres the render transform so the offset animation moves the arrow about its
            // middle.
            target.RenderTransformOrigin = new Point(0.5, 0.5);
            
            if (show)
            {
                if (full)
                {
                    target.AutoAlphaTo(1.0, 0.15, AnimationTransitions.QuadEaseOut, 0.0);
                }
                else
                {
                    target.AutoAlphaTo(0.50, 0.15, AnimationTransitions.QuadEaseOut, 0.0);
                }

                target.OffsetTo(0, 5, 0.35, AnimationTransitions.BackEaseOut, 0.0);
            }
            else
            {
                target.AutoAlphaTo(0.0, 0.15, AnimationTransitions.QuadEaseOut, 0.25);
                target.OffsetTo(0, -15, 0.40, AnimationTransitions.BackEaseIn, 0.0);
            }
        }

        /// <summary>
        /// The full flag only picks between the two orange shades when showing; when hiding it is
        /// ignored and the title always returns to dark gray.
        /// </summary>
        private void hideShowTitle(FrameworkElement target, bool show, bool full = false)
        {
            if (show)
            {
                //Change target text color to orange, duration 0.35, easing Quad.EaseOut
                if (full)
                {
                    ArtefactAnimator.AddEase(getTitle(target), TextBlock.ForegroundProperty, Utils.GetColorFromHexa("#FFfd7d16"), 0.35, AnimationTransitions.QuadEaseOut, 0.0);
                }
                else
                {
                    ArtefactAnimator.AddEase(getTitle(target), TextBlock.ForegroundProperty, Utils.GetColorFromHexa("#FFbd5501"), 0.35, AnimationTransitions.QuadEaseOut, 0.0);
                }
            }
            else
            {
                //Change target text color to dark gray, duration 0.35, easing Quad.EaseOut
                ArtefactAnimator.AddEase(getTitle(target), TextBlock.ForegroundProperty, Utils.GetColorFromHexa("#FF333333"), 0.35, AnimationTransitions.QuadEaseOut, 0.0);
            }
        }

        /// <summary>
        /// Hides the old panel only when a different button is chosen; clicking the active button
        /// again skips the hide and just replays the show animation.
        /// </summary>
        private void handleActiveButton(Button target)
        {
            if ((_active != null) && (_active != target))
                hideShowPanel(false, _active);
            
            _active = target;
            hideShowPanel(true, _active);
        }

        /// <summary>
        /// Shows or hides the panel, arrow, title colour and border for one feature button.
        /// CheckRenderMode runs first so the level-9 fixed-FPS controls match the off-screen check
        /// box every time a panel is switched.
        /// </summary>
        private void hideShowPanel(bool show, Button target)
        {
            CheckRenderMode();
            FrameworkElement arrow;

            if (show)
            {
                //Set target border thickness to 1, duration 0.5, easing Quad.EaseOut
                ArtefactAnimator.AddEase(target, Button.BorderThicknessProperty, new Thickness(1, 1, 1, 1), 0.50, AnimationTransitions.QuadEaseOut, 0.0);          
                
                //Change button border color to fd7d16, duration 0.35, easing Quad.EaseOut
                ArtefactAnimator.AddEase(target.Template.FindName("Border", target), Border.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(255, 253, 125, 22)), 0.35, AnimationTransitions.QuadEaseOut, 0.0);
                
                //Change target text color to orange
                hideShowTitle(target, true, true);
                
                //Show target arrow
                arrow = (FrameworkElement)target.Template.FindName("arrow", target);
                // The arrow is looked up in the button's template, so it can be null if the
                // template has none; showing is skipped in that case.
                if (arrow != null)
                hideShowArrow(arrow, true, true);

                //Show settings panel
                hideShowSettingsPanel(getPanel(target), true);

                // Showing a panel saves the settings and recomputes the validation boxes and run
                // buttons, so the newly visible panel reflects the current settings.
                SettingChanged();
                SetRunButtonStates();
            }
            else
            {
                //Set target border thickness to 1, duration 0.5, easing Quad.EaseOut
                ArtefactAnimator.AddEase(target, Button.BorderThicknessProperty, new Thickness(1), 0.50, AnimationTransitions.QuadEaseOut, 0.0);
                
                //Fade out button border color, duration 0.35, easing Quad.EaseOut
                ArtefactAnimator.AddEase(target.Template.FindName("Border", target), Border.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(0, 253, 125, 22)), 0.35, AnimationTransitions.QuadEaseOut, 0.0);
                
                //Change target text color to dark gray
                hideShowTitle(target, false, true);

                //Hide target arrow
                arrow = (FrameworkElement)target.Template.FindName("arrow", target);
                hideShowArrow(arrow, false);

                //Hide settings panel
                hideShowSettingsPanel(getPanel(target), false);
            }
        }

        /// <summary>
        /// Each call builds its own pair of gradient brushes, so a show and a hide running at the
        /// same time animate separate masks. Both use a vertical gradient from black at the start
        /// point to transparent at the end point.
        /// </summary>
        private void hideShowSettingsPanel(FrameworkElement target, bool show)
        {
            LinearGradientBrush ShowGradientMask = new LinearGradientBrush();
            ShowGradientMask.StartPoint = new Point(1, 0);
            ShowGradientMask.EndPoint = new Point(1, 0);
            ShowGradientMask.GradientStops.Add(new GradientStop(Colors.Black, 0.0));
            ShowGradientMask.GradientStops.Add(new GradientStop(Colors.Transparent, 1.0));

            LinearGradientBrush HideGradientMask = new LinearGradientBrush();
            HideGradientMask.StartPoint = new Point(1, 0.90);
            HideGradientMask.EndPoint = new Point(1, 1);
            HideGradientMask.GradientStops.Add(new GradientStop(Colors.Black, 0.0));
            HideGradientMask.GradientStops.Add(new GradientStop(Colors.Transparent, 1.0));

            target.NormalizeTransformGroup();
            target.RenderTransformOrigin = new Point(0.0, 0.0);

            // Show timing: the panel is made visible at opacity 0, fades to 1 over 0.15 s after a
            // 0.40 s delay, the mask end point moves to (1, 1) from 0.40 s and the start point to
            // (1, 0.99) from 0.55 s. A panel being hidden at the same moment starts fading at 0.35
            // s and finishes at 0.50 s.
            if (show)
            {
                // The show mask starts with equal start and end points at (1, 0), and the
                // animations below then open it downwards.
                target.OpacityMask = ShowGradientMask;
                target.Opacity = 0.0;
                target.Visibility = Visibility.Visible;

                ArtefactAnimator.AddEase(ShowGradientMask, LinearGradientBrush.EndPointProperty, new Point(1, 1) , 0.55, AnimationTransitions.CubicEaseOut, 0.40);
                ArtefactAnimator.AddEase(ShowGradientMask, LinearGradientBrush.StartPointProperty, new Point(1.0, 0.99), 0.45, AnimationTransitions.CubicEaseOut, 0.55);
                target.AlphaTo(1.0, 0.15, AnimationTransitions.QuadEaseOut, 0.40);
            }
            else
            {
                target.OpacityMask = HideGradientMask;

                // Runs when the fade-out completes; Hidden, not Collapsed, keeps the panel's
                // layout space, so switching panels does not shift the surrounding layout.
                EaseObjectHandler HideSettingsEvent = (EaseObject eo, double p) => {
                        target.Visibility = Visibility.Hidden;
                    };

                target.AlphaTo(0.0, 0.15, AnimationTransitions.QuadEaseOut, 0.35).OnComplete(HideSettingsEvent);

                // The hide mask starts covering (1, 0.90) to (1, 1) and both points are eased back
                // to the top, the end point over 0.45 s and the start point over 0.35 s, while the
                // opacity fade waits 0.35 s.
                ArtefactAnimator.AddEase(HideGradientMask, LinearGradientBrush.EndPointProperty, new Point(1, 0), 0.45, AnimationTransitions.CubicEaseOut, 0.0);
                ArtefactAnimator.AddEase(HideGradientMask, LinearGradientBrush.StartPointProperty, new Point(1.0, 0.0), 0.35, AnimationTransitions.CubicEaseOut, 0.0);
            }
        }

        /// <summary>
        /// Maps a feature button to its settings panel; any button other than the 9 and 10 buttons
        /// maps to the level-11 panel.
        /// </summary>
        private FrameworkElement getPanel(Button target)
        {
            if (target == FeatureButton9)
                return AdvancedSettingsPanel9;
            else if (target == FeatureButton10)
                return AdvancedSettingsPanel10;
            else
                return AdvancedSettingsPanel11;
        }

        /// <summary>
        /// Same mapping as getPanel but to the header text whose colour hideShowTitle animates;
        /// anything else falls through to the level-11 header.
        /// </summary>
        private FrameworkElement getTitle(FrameworkElement target)
        {
            if (target == FeatureButton9)
                return FeatureButton9Header;
            else if (target == FeatureButton10)
                return FeatureButton10Header;
            else
                return FeatureButton11Header;
        }

        /// <summary>
        /// Hides the active panel; it expects a button to have been activated already, as
        /// initializePanelFader does from OnControlLoaded or init.
        /// </summary>
        public void hide()
        {
            hideShowPanel(false, _active);
        }

        /// <summary>
        /// Fades a validation box to full or zero opacity over the given time; init passes 0 so the
        /// boxes start hidden with no visible fade.
        /// </summary>
        private void showHideValidationBox(Border box, bool show, double time = 0.5) 
        {
            if (show) 
            {
                box.AutoAlphaCollapsedTo(1.0, time, AnimationTransitions.QuadEaseOut, 0.0);
            } 
            else 
            {
                box.AutoAlphaCollapsedTo(0.0, time, AnimationTransitions.QuadEaseOut, 0.0);
            }
        }

        /// <summary>
        /// Selection index 2 of each filtering combo box enables its own anisotropy panel. The
        /// guard skips the update until all three panels exist, but the setting change is still
        /// reported.
        /// </summary>
        private void TextureFilteringMode_SelecionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (MaxAFAnisotropyPanel9 != null && MaxAFAnisotropyPanel10 != null && MaxAFAnisotropyPanel11 != null)
            {
                MaxAFAnisotropyPanel9.IsEnabled = (TextureFilteringMode9.SelectedIndex == 2);
                MaxAFAnisotropyPanel10.IsEnabled = (TextureFilteringMode10.SelectedIndex == 2);
                MaxAFAnisotropyPanel11.IsEnabled = (TextureFilteringMode11.SelectedIndex == 2);
            }
            SettingChanged();
        }

        private void AntiAliasingMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SettingChanged();
        }

        private void MaxAFAnisotropyInitialized(object sender, EventArgs e)
        {
            var target = (FrameworkElement)sender;
            var column = target.Parent as FrameworkElement;
            // Each anisotropy column starts enabled by its own panel's filtering mode.
            // TextureFilteringMode_SelecionChanged later sets each one from its own combo box.
            Properties.Settings settings = Properties.Settings.Default;
            // The column name's suffix picks the settings group: a name ending in 11 or 10 reads
            // that panel's mode, and any other name falls back to the level-9 setting.
            int filteringMode = column.Name.EndsWith("11") ? settings.Duel_TextureFilteringMode
                : column.Name.EndsWith("10") ? settings.Slingshot_TextureFilteringMode : settings.IceStorm_TextureFilteringMode;
            column.IsEnabled = (filteringMode == 2);
        }

        /// <summary>
        /// Ignored until the control is loaded, so slider values applied while the tab is being
        /// built neither refresh the labels nor save the settings.
        /// </summary>
        private void SliderSettingChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!IsLoaded) return;

            UpdateSliderLabels();

            SettingChanged();
        }

        /// <summary>
        /// Maps a 1 to 5 slider position to the displayed value; the double is truncated first, so
        /// 2.7 becomes 2 and shows 3. Any position outside 1 to 5 shows 5, not the lowest value as
        /// the other mappings do.
        /// </summary>
        private int Evaluate5StepSliderLabel(double value)
        {
            int val = (int)value;

            switch (val)
            {
                case 1:
                    return 1;
                case 2:
                    return 3;
                case 3:
                    return 5;
                case 4:
                    return 7;
                case 5:
                    return 10;
                default:
                    return 5;
            }
        }

        /// <summary>
        /// Maps positions 1, 2 and 3 to 1, 5 and 10; any other truncated value shows 1.
        /// </summary>
        private int Evaluate3StepSliderLabel(double value)
        {
            int val = (int)value;

            switch (val)
            {
                case 1:
                    return 1;
                case 2:
                    return 5;
                case 3:
                    return 10;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Slider positions 1, 2 and 3 become shadow map sizes 512, 1024 and 2048; out-of-range
        /// positions show 512.
        /// </summary>
        private int EvaluateShadowMapSliderLabel(double value)
        {
            int val = (int)value;

            switch (val)
            {
                case 1:
                    return 512;
                case 2:
                    return 1024;
                case 3:
                    return 2048;
                default:
                    return 512;
            }
        }

        /// <summary>
        /// Two-step mapping: position 2 shows 10, and position 1 or any other value shows 1.
        /// </summary>
        private int Evaluate2StepSliderLabel(double value)
        {
            int val = (int)value;

            switch (val)
            {
                case 1:
                    return 1;
                case 2:
                    return 10;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Rewrites every value label from either the stored setting or the current slider value.
        /// Each group is guarded by a null check on its first label only, so the other labels in
        /// that group are expected to exist whenever the first one does.
        /// </summary>
        private void UpdateSliderLabels()
        {
            UiCoreConverter converter = new UiCoreConverter();
            Properties.Settings settings = Properties.Settings.Default;

            if (MsaaSampleCountLabel9 != null)
            {
                MsaaSampleCountLabel9.Content = converter.EvaluateMsaaSampleCount(settings.IceStorm_MsaaSampleCount);
                MsaaSampleCountLabel10.Content = converter.EvaluateMsaaSampleCount(settings.Slingshot_MsaaSampleCount);
                MsaaSampleCountLabel11.Content = converter.EvaluateMsaaSampleCount(settings.Duel_MsaaSampleCount);
            }

            if (MaxAFAnisotropyLabel9 != null)
            {
                MaxAFAnisotropyLabel9.Content = converter.EvaluateMaxAFAnisotropy(settings.IceStorm_MaxAFAnisotropy);
                MaxAFAnisotropyLabel10.Content = converter.EvaluateMaxAFAnisotropy(settings.Slingshot_MaxAFAnisotropy);
                MaxAFAnisotropyLabel11.Content = converter.EvaluateMaxAFAnisotropy(settings.Duel_MaxAFAnisotropy);
            }

            // Tessellation labels show the raw slider value with no step mapping.
            if (TessellationDetailLabel11 != null) TessellationDetailLabel11.Content = (this.TessellationDetailSlider11.Value);

            if (MaxTessellationFactorLabel11 != null) MaxTessellationFactorLabel11.Content = (this.MaxTessellationFactorSlider11.Value);

            if (ShadowMapSizeLabel9 != null)
            {
                ShadowMapSizeLabel9.Content = EvaluateShadowMapSliderLabel(ShadowMapSizeSlider9.Value);
                ShadowMapSizeLabel10.Content = EvaluateShadowMapSliderLabel(ShadowMapSizeSlider10.Value);
                ShadowMapSizeLabel11.Content = EvaluateShadowMapSliderLabel(ShadowMapSizeSlider11.Value);
            }

            if (BloomQualityLabel9 != null) BloomQualityLabel9.Content = Evaluate2StepSliderLabel(this.BloomQualitySlider9.Value);

            if (TextureQualityLabel9 != null) TextureQualityLabel9.Content = Evaluate2StepSliderLabel(this.TextureQualitySlider9.Value);

            if (SurfaceShadowSampleCountLabel10 != null)
            {
                SurfaceShadowSampleCountLabel10.Content = converter.EvaluateSurfaceShadowSampleCount(Properties.Settings.Default.Slingshot_SurfaceShadowSampleCount);
                SurfaceShadowSampleCountLabel11.Content = converter.EvaluateSurfaceShadowSampleCount(Properties.Settings.Default.Duel_SurfaceShadowSampleCount);
            }

            if (VolumetricIlluminationQualityLabel10 != null)
            {
                VolumetricIlluminationQualityLabel10.Content = this.VolumetricIlluminationQualitySlider10.Value;
                VolumetricIlluminationQualityLabel11.Content = this.VolumetricIlluminationQualitySlider11.Value;
            }

            if (AmbientOcclusionQualityLabel10 != null)
            {
                AmbientOcclusionQualityLabel10.Content = Evaluate3StepSliderLabel(this.AmbientOcclusionQualitySlider10.Value);
                AmbientOcclusionQualityLabel11.Content = Evaluate3StepSliderLabel(this.AmbientOcclusionQualitySlider11.Value);
            }

            // Unlike the neighbouring labels, this one reads the stored setting rather than a
            // slider, passing the stored value to the two-step mapping.
            if (ParticleIlluminationQualityLabel11 != null) ParticleIlluminationQualityLabel11.Content = Evaluate2StepSliderLabel(Properties.Settings.Default.Duel_ParticleIlluminationQuality);

            if (DofQualityLabel10 != null)
            {
                DofQualityLabel10.Content = Evaluate5StepSliderLabel(this.DofQualitySlider10.Value);
                DofQualityLabel11.Content = Evaluate5StepSliderLabel(this.DofQualitySlider11.Value);
            }

            if (BloomQualityLabel10 != null) BloomQualityLabel10.Content = Evaluate2StepSliderLabel(this.BloomQualitySlider10.Value);

            if (ColorSaturationLabel10 != null)
            {
                // The converter result is scaled by 100 and truncated to a whole percentage, so
                // 0.855 would show as 85.
                ColorSaturationLabel10.Content = ((int)(100f * converter.EvaluateColorSaturation(Properties.Settings.Default.Slingshot_ColorSaturation))).ToString();
                ColorSaturationLabel11.Content = ((int)(100f * converter.EvaluateColorSaturation(Properties.Settings.Default.Duel_ColorSaturation))).ToString();
            }
        }

        /// <summary>
        /// Re-applies the level gating whenever the feature level selection changes.
        /// </summary>
        public void FeatureLevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            InitDemosAndTests();
        }

        private void ComboBoxSettingChanged(object sender, SelectionChangedEventArgs e)
        {
            SettingChanged();
        }

        /// <summary>
        /// Replaces the design-time items with the resolutions reported by the selected graphics
        /// device, in the same order IsSelectedResolution and SelectResolution walk them, so a list
        /// position means the same resolution in all three places.
        /// </summary>
        private void comboBoxResolution_Initialized(object sender, EventArgs e)
        {
            ComboBox target = sender as ComboBox;
            int selectionIndex = target.SelectedIndex;
            target.Items.Clear();

            foreach (var resolution in Utils.SelectedGraphicsDeviceCaps().Resolutions)
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Content = resolution.ToString();
                target.Items.Add(item);
            }

            // The stored index for the matching panel replaces the one captured before clearing;
            // for any other combo box the captured index is kept.
            if (target.Equals(comboBoxResolution9))
            {
                selectionIndex = Properties.Settings.Default.IceStorm_ResolutionSelectedIndex;
            }
            else if (target.Equals(comboBoxResolution10))
            {
                selectionIndex = Properties.Settings.Default.Slingshot_ResolutionSelectedIndex;
            }
            else if (target.Equals(comboBoxResolution11)) 
            {
                selectionIndex = Properties.Settings.Default.Duel_ResolutionSelectedIndex;
            }

            // A stored index outside the list, for example 7 when the device reports 5
            // resolutions, falls back to the first entry; index 0 also ends up at 0 through this
            // branch.
            if (selectionIndex > 0 && selectionIndex < target.Items.Count)
            {
                target.SelectedIndex = selectionIndex;
            }
            else
            {
                target.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Finds the first position of the given size in the device's resolution list and reports
        /// whether the workload's combo box has that position selected. An unknown workload leaves
        /// target null, and a size not in the list also gives false.
        /// </summary>
        private bool IsSelectedResolution(string workload, int width, int height)
        {
            Resolution resToCheck = new Resolution(width, height);
            ResolutionEqualityComparer resolutionComparer = new ResolutionEqualityComparer();

            int currentResIndex = 0;

            ComboBox target = null;

            if (workload == Id.IceStorm)
            {
                target = comboBoxResolution9;
            }

            if (workload == Id.CloudGate)
            {
                target = comboBoxResolution10;
            }

            if (workload == Id.FireStrike)
            {
                target = comboBoxResolution11;
            }

            // Only the first matching resolution is compared; the method returns at that match
            // whether or not it is selected.
            foreach (var resolution in Utils.SelectedGraphicsDeviceCaps().Resolutions)
            {
                if (resolutionComparer.Equals(resolution, resToCheck))
                {
                    if (target != null && target.SelectedIndex == currentResIndex)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                currentResIndex++;
            }

            return false;
        }

        /// <summary>
        /// Selects the first list position matching the size, in both the stored setting and the
        /// combo box of the given workload. If no resolution matches, or the workload is unknown,
        /// nothing changes, but the settings are still saved.
        /// </summary>
        public void SelectResolution(string workload, int width, int height)
        {
            Resolution resToCheck = new Resolution(width, height);
            ResolutionEqualityComparer resolutionComparer = new ResolutionEqualityComparer();

            int currentResIndex = 0;

            foreach(var resolution in Utils.SelectedGraphicsDeviceCaps().Resolutions)
            {
                if (resolutionComparer.Equals(resolution, resToCheck))
                {
                    if (workload == Id.IceStorm)
                    {
                        Properties.Settings.Default.IceStorm_ResolutionSelectedIndex = currentResIndex;
                        comboBoxResolution9.SelectedIndex = currentResIndex;
                    }

                    if (workload == Id.CloudGate)
                    {
                        Properties.Settings.Default.Slingshot_ResolutionSelectedIndex = currentResIndex;
                        comboBoxResolution10.SelectedIndex = currentResIndex;
                    }

                    if (workload == Id.FireStrike)
                    {
                        Properties.Settings.Default.Duel_ResolutionSelectedIndex = currentResIndex;
                        comboBoxResolution11.SelectedIndex = currentResIndex;
                    }

                    break;
                }

                currentResIndex++;
            }

            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Turns on the fixed-FPS check box and stores the time step in the level-9 setting only,
        /// then saves through SettingChanged.
        /// </summary>
        public void SelectTimeStep(int timeStep)
        {
            CBFixedFps.IsChecked = true;
            Properties.Settings.Default.IceStorm_FixedFps = timeStep;
            SettingChanged();
        }

        public void EnableVerticalSync()
        {
            CBVerticalSync.IsChecked = true;
            SettingChanged();
        }

        /// <summary>
        /// Parses the typed rate with the invariant culture, allowing surrounding white space and a
        /// decimal point but no sign, so "-5" fails the first parse. The result is clamped to 1
        /// through MAX_FPS: typing 1500 stores 999 and rewrites the box to "999".
        /// </summary>
        private void FixedFpsChanged(object sender, TextChangedEventArgs e)
        {
            var target = sender as TextBox;

            var style = System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowDecimalPoint;
            var parsedFps = 1.0f;

            string convertedString = Utils.ConvertCommasToDots(target.Text);
            bool success = float.TryParse(convertedString, style, System.Globalization.NumberFormatInfo.InvariantInfo, out parsedFps);
            if (!success)
            {
                // If this retry also fails, parsedFps is 0 and the clamp below raises it to 1.
                float.TryParse(Utils.RemoveNonFloatChars(convertedString), style, System.Globalization.NumberFormatInfo.InvariantInfo, out parsedFps);
            }
            var validFps = Math.Min(Math.Max(1.0f, parsedFps), (float)MAX_FPS);

            // Writing the text raises this handler again; the rewritten value then parses
            // unchanged and stays in range, so no further rewrite happens. When the first parse
            // failed the box is always rewritten, with the retry result or with 1.
            if (!success || validFps != parsedFps)
            {
                target.Text = validFps.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
            }

            // Each panel's box stores its value, truncated: 29.97 is saved as 29.
            if (e.OriginalSource == FixedFps9)
            {
                Properties.Settings.Default.IceStorm_FixedFps = (int)validFps;
            }
            else if (e.OriginalSource == FixedFps10)
            {
                Properties.Settings.Default.Slingshot_FixedFps = (int)validFps;
            }
            else if (e.OriginalSource == FixedFps11)
            {
                Properties.Settings.Default.Duel_FixedFps = (int)validFps;
            }
            
            SettingChanged();
        }

        /// <summary>
        /// Lowers the stored rate of the panel whose button was pressed, never below 1; only the
        /// setting is changed here before it is saved.
        /// </summary>
        private void FixedFpsDecrease_Click(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource == FixedFpsDecrease9)
            {
                int fixedFps = Properties.Settings.Default.IceStorm_FixedFps;
                fixedFps = fixedFps - 1 < 1 ? 1 : fixedFps - 1;
                Properties.Settings.Default.IceStorm_FixedFps = fixedFps;
            }
            else if (e.OriginalSource == FixedFpsDecrease10)
            {
                int fixedFps = Properties.Settings.Default.Slingshot_FixedFps;
                fixedFps = fixedFps - 1 < 1 ? 1 : fixedFps - 1;
                Properties.Settings.Default.Slingshot_FixedFps = fixedFps;
            }
            else if (e.OriginalSource == FixedFpsDecrease11)
            {
                int fixedFps = Properties.Settings.Default.Duel_FixedFps;
                fixedFps = fixedFps - 1 < 1 ? 1 : fixedFps - 1;
                Properties.Settings.Default.Duel_FixedFps = fixedFps;
            }

            SettingChanged();
        }

        /// <summary>
        /// Raises the stored rate of the panel whose button was pressed, stopping at MAX_FPS.
        /// </summary>
        private void FixedFpsIncrease_Click(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource == FixedFpsIncrease9)
            {
                int fixedFps = Properties.Settings.Default.IceStorm_FixedFps;
                fixedFps = fixedFps + 1 > MAX_FPS ? MAX_FPS : fixedFps + 1;
                Properties.Settings.Default.IceStorm_FixedFps = fixedFps;
            }
            else if (e.OriginalSource == FixedFpsIncrease10)
            {
                int fixedFps = Properties.Settings.Default.Slingshot_FixedFps;
                fixedFps = fixedFps + 1 > MAX_FPS ? MAX_FPS : fixedFps + 1;
                Properties.Settings.Default.Slingshot_FixedFps = fixedFps;
            }
            else if (e.OriginalSource == FixedFpsIncrease11)
            {
                int fixedFps = Properties.Settings.Default.Duel_FixedFps;
                fixedFps = fixedFps + 1 > MAX_FPS ? MAX_FPS : fixedFps + 1;
                Properties.Settings.Default.Duel_FixedFps = fixedFps;
            }

            SettingChanged();
        }

        /// <summary>
        /// Reads the off-screen check box without changing any setting. When it is checked the
        /// fixed-FPS check box and label are hidden and the level-9 rate controls stay enabled;
        /// otherwise they follow the stored enable flag.
        /// </summary>
        void CheckRenderMode()
        {
            // The pattern match treats an indeterminate (null) check state as unchecked.
            if (CbOffScreenMode.IsChecked is bool offScreenModeChecked && offScreenModeChecked) 
            {
                CBFixedFps.Visibility = Visibility.Collapsed;
                LabelFixedFps.Visibility = Visibility.Collapsed;
                FixedFps9.IsEnabled = true;
                FixedFpsDecrease9.IsEnabled = true;
                FixedFpsIncrease9.IsEnabled = true;
                return;
            } 

            CBFixedFps.Visibility = Visibility.Visible;
            LabelFixedFps.Visibility = Visibility.Visible;
            FixedFps9.IsEnabled = Properties.Settings.Default.IceStorm_EnableFixedFps;
            FixedFpsDecrease9.IsEnabled = Properties.Settings.Default.IceStorm_EnableFixedFps;
            FixedFpsIncrease9.IsEnabled = Properties.Settings.Default.IceStorm_EnableFixedFps;
        }

        /// <summary>
        /// Like CheckRenderMode, but it also writes the stored render mode: off-screen stores the
        /// unlimited default mode and forces fixed FPS on for level 9, while on-screen stores 0 and
        /// leaves the enable flag as it was.
        /// </summary>
        void ChangeRenderMode(bool offScreenMode) 
        {
            if (offScreenMode) 
            {
                CBFixedFps.Visibility = Visibility.Collapsed;
                LabelFixedFps.Visibility = Visibility.Collapsed;
                Properties.Settings.Default.Developer_RenderMode = Id.FL9_UNLIMITED_DEFAULT_RENDERMODE;
                Properties.Settings.Default.IceStorm_EnableFixedFps = true;
                FixedFps9.IsEnabled = true;
                FixedFpsDecrease9.IsEnabled = true;
                FixedFpsIncrease9.IsEnabled = true;
                return;
            }

            CBFixedFps.Visibility = Visibility.Visible;
            LabelFixedFps.Visibility = Visibility.Visible;
            Properties.Settings.Default.Developer_RenderMode = 0;
            FixedFps9.IsEnabled = Properties.Settings.Default.IceStorm_EnableFixedFps;
            FixedFpsDecrease9.IsEnabled = Properties.Settings.Default.IceStorm_EnableFixedFps;
            FixedFpsIncrease9.IsEnabled = Properties.Settings.Default.IceStorm_EnableFixedFps;
        }

        /// <summary>
        /// The off-screen check box drives ChangeRenderMode, and the settings are then saved and
        /// the run buttons refreshed.
        /// </summary>
        private void RenderModeChanged(object sender, RoutedEventArgs e)
        {

            if (((System.Windows.Controls.CheckBox)e.Source).IsChecked is bool offScreenModeChecked && offScreenModeChecked)
            {
                ChangeRenderMode(true);
            } 
            else 
            {
                ChangeRenderMode(false);
            }

            SettingChanged();
            SetRunButtonStates();
        }

        private void CheckBoxSettingChanged(object sender, RoutedEventArgs e)
        {
            SettingChanged();
            SetRunButtonStates();
        }

        /// <summary>
        /// Also called with null arguments from InitDemosAndTests, which is fine because neither
        /// argument is used. For each panel whose controls exist, the rate controls follow its
        /// enable flag, and turning the flag off resets that panel's stored rate to 30.
        /// </summary>
        private void EnableFixedFpsChanged(object sender, RoutedEventArgs e)
        {
            if (FixedFps9 != null && FixedFpsDecrease9 != null && FixedFpsIncrease9 != null)
            {
                FixedFps9.IsEnabled = Properties.Settings.Default.IceStorm_EnableFixedFps;
                FixedFpsDecrease9.IsEnabled = Properties.Settings.Default.IceStorm_EnableFixedFps;
                FixedFpsIncrease9.IsEnabled = Properties.Settings.Default.IceStorm_EnableFixedFps;
                if (!Properties.Settings.Default.IceStorm_EnableFixedFps)
                {
                    Properties.Settings.Default.IceStorm_FixedFps = 30;
                }
            }

            if (FixedFps10 != null && FixedFpsDecrease10 != null && FixedFpsIncrease10 != null)
            {
                FixedFps10.IsEnabled = Properties.Settings.Default.Slingshot_EnableFixedFps;
                FixedFpsDecrease10.IsEnabled = Properties.Settings.Default.Slingshot_EnableFixedFps;
                FixedFpsIncrease10.IsEnabled = Properties.Settings.Default.Slingshot_EnableFixedFps;
                if (!Properties.Settings.Default.Slingshot_EnableFixedFps)
                {
                    Properties.Settings.Default.Slingshot_FixedFps = 30;
                }
            }

            if (FixedFps11 != null && FixedFpsDecrease11 != null && FixedFpsIncrease11 != null)
            {
                FixedFps11.IsEnabled = Properties.Settings.Default.Duel_EnableFixedFps;
                FixedFpsDecrease11.IsEnabled = Properties.Settings.Default.Duel_EnableFixedFps;
                FixedFpsIncrease11.IsEnabled = Properties.Settings.Default.Duel_EnableFixedFps;
                if (!Properties.Settings.Default.Duel_EnableFixedFps)
                {
                    Properties.Settings.Default.Duel_FixedFps = 30;
                }
            }

            SettingChanged();
        }

        /// <summary>
        /// Central save point for the tab. Every validation box is first faded in, then each one
        /// whose settings match a default preset, and whose selected resolution matches that
        /// preset's size, is faded out again; &amp;&amp; binds tighter than ||, so each preset is
        /// checked as its own pair.
        /// </summary>
        public void SettingChanged()
        {
            Properties.Settings.Default.Save();
           
            showHideValidationBox(L9ValidationBox, true, 0.5);
            showHideValidationBox(L10ValidationBox, true, 0.5);
            showHideValidationBox(L11ValidationBox, true, 0.5);

            // Level 9 has three presets, each with its own default size; matching any one of them
            // hides the box.
            if (SettingsUtils.IsDefaultSettings(SettingsUtils.PREFIX_DX9_SETTINGS) && IsSelectedResolution(Id.IceStorm, Id.FL9_DEFAULT_WIDTH, Id.FL9_DEFAULT_HEIGHT)
                ||
                SettingsUtils.IsDefaultSettings(SettingsUtils.PREFIX_DX9_EXTREME_SETTINGS) && IsSelectedResolution(Id.IceStorm, Id.FL9_EXTREME_DEFAULT_WIDTH, Id.FL9_EXTREME_DEFAULT_HEIGHT)
                ||
                SettingsUtils.IsDefaultSettings(SettingsUtils.PREFIX_DX9_UNLIMITED_SETTINGS) && IsSelectedResolution(Id.IceStorm, Id.FL9_UNLIMITED_DEFAULT_WIDTH, Id.FL9_UNLIMITED_DEFAULT_HEIGHT))
            {
                showHideValidationBox(L9ValidationBox, false, 0.35);
            }

            // Level 10 has a single default preset and size.
            if (SettingsUtils.IsDefaultSettings(SettingsUtils.PREFIX_DX10_SETTINGS) && IsSelectedResolution(Id.CloudGate, Id.FL10_DEFAULT_WIDTH, Id.FL10_DEFAULT_HEIGHT))
            {
                showHideValidationBox(L10ValidationBox, false, 0.35);
            }

            // Level 11 accepts either of its two presets at its matching size.
            if (SettingsUtils.IsDefaultSettings(SettingsUtils.PREFIX_DX11_SETTINGS) && IsSelectedResolution(Id.FireStrike, Id.FL11_PERFORMANCE_DEFAULT_WIDTH, Id.FL11_PERFORMANCE_DEFAULT_HEIGHT)
                ||
                SettingsUtils.IsDefaultSettings(SettingsUtils.PREFIX_DX11_EXTREME_SETTINGS) && IsSelectedResolution(Id.FireStrike, Id.FL11_EXTREME_DEFAULT_WIDTH, Id.FL11_EXTREME_DEFAULT_HEIGHT))
            {
                showHideValidationBox(L11ValidationBox, false, 0.35);
            }
        }

        #region Reset Buttons

        /// <summary>
        /// The two standard level-9 resets force on-screen rendering, while the unlimited reset
        /// below forces off-screen mode; the level-10 and level-11 resets leave the render mode
        /// unchanged.
        /// </summary>
        private void ResetToFL9_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.ResetToFL9();
            ChangeRenderMode(false);
        }

        private void ResetToFL9Extreme_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.ResetToFL9Extreme();
            ChangeRenderMode(false);
        }

        private void ResetToFL9Unlimited_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.ResetToFL9Unlimited();
            ChangeRenderMode(true);
        }

        private void ResetToFL10_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.ResetToFL10();
        }

        private void ResetToFL11Performance_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.ResetToFL11Performance();
        }

        private void ResetToFL11Extreme_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.ResetToFL11Extreme();
        }

        #endregion

        #region Validation Buttons

        private void RunButton_IceStormCustom_Click(object sender, EventArgs e)
        {
            mainWindow.ExecuteCustomBenchmarkRun(UICore.Code.PresetType.FL9Performance, UICore.Code.LaunchType.FL9);
        }

        /// <summary>
        /// Clears the stored render mode when it holds the level-9 unlimited value, so that
        /// off-screen mode is not applied to the level-10 run.
        /// </summary>
        private void RunButton_CloudGateCustom_Click(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.Developer_RenderMode == Id.FL9_UNLIMITED_DEFAULT_RENDERMODE)
            {
                Properties.Settings.Default.Developer_RenderMode = 0;
            }

            mainWindow.ExecuteCustomBenchmarkRun(UICore.Code.PresetType.FL10, UICore.Code.LaunchType.FL10);
        }

        /// <summary>
        /// The same reset of the level-9 unlimited render mode as the level-10 run, applied before
        /// starting the level-11 run.
        /// </summary>
        private void RunButton_FireStrikeCustom_Click(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.Developer_RenderMode == Id.FL9_UNLIMITED_DEFAULT_RENDERMODE)
            {
                Properties.Settings.Default.Developer_RenderMode = 0;
            }

            mainWindow.ExecuteCustomBenchmarkRun(UICore.Code.PresetType.FL11Performance, UICore.Code.LaunchType.FL11);
        }

        #endregion

        /// <summary>
        /// Enables each run button only when at least one of its test check boxes is checked; the
        /// level-11 button also counts its extra ct box.
        /// </summary>
        private void SetRunButtonStates()
        {
            if(l9_gt1 != null)
            {
                this.runIceStorm.IsEnabled = (l9_gt1.IsChecked.Value || l9_gt2.IsChecked.Value || l9_pt.IsChecked.Value  || l9_demo.IsChecked.Value);
            }

            if (l10_gt1 != null)
            {
                this.runSlingshot.IsEnabled = (l10_gt1.IsChecked.Value || l10_gt2.IsChecked.Value || l10_pt.IsChecked.Value || l10_demo.IsChecked.Value);
            }
            
            if (l11_gt1 != null)
            {
                this.runDuel.IsEnabled = (l11_gt1.IsChecked.Value || l11_gt2.IsChecked.Value || l11_pt.IsChecked.Value || l11_demo.IsChecked.Value || l11_ct.IsChecked.Value);
            }
        }
      
        /// <summary>
        /// Gates the level-11 tests on feature level index 5 or more and the level-10 tests on 3 or
        /// more. A gated level has its stored test selections cleared, its panel disabled and its
        /// validation box switched to the feature-level message; an allowed level gets the
        /// validation wording and its box hidden.
        /// </summary>
        public void InitDemosAndTests()
        {

            Properties.Settings p = Properties.Settings.Default;

            bool demosEnabled = false;

            demosEnabled = p.Developer_FeatureLevelIndex >= 5;
            l11_demo.IsEnabled = demosEnabled;
            l11_gt1.IsEnabled = demosEnabled;
            l11_gt2.IsEnabled = demosEnabled;
            l11_pt.IsEnabled = demosEnabled;
            l11_ct.IsEnabled = demosEnabled;

            if (!demosEnabled)
            {
                p.Duel_IsDemoChecked = false;
                p.Duel_IsGraphicsTest1Checked = false;
                p.Duel_IsGraphicsTest2Checked = false;
                p.Duel_IsPhysicsTestChecked = false;
                p.Duel_IsCombinedTestChecked = false;
                // Only the disabled case touches the panel's IsEnabled, and the enabled branch
                // leaves it as it is; InitEdition enables all panels before calling this method,
                // so the gate can turn them off again afterwards.
                AdvancedSettingsPanel11.IsEnabled = false;

                // SettingChanged later fades these boxes in without changing their text, so the
                // feature-level message set here is the one shown until this method runs again.
                L11ValidationHeader.Text = LocaleSetting.GetLocalizedString("tab.advanced.settings.dxlevel.header");
                L11ValidationText.Text = LocaleSetting.GetLocalizedString("tab.advanced.settings.dxlevel11.text");
                showHideValidationBox(L11ValidationBox, true, 0.35);
            }
            else
            {
                L11ValidationHeader.Text = LocaleSetting.GetLocalizedString("tab.advanced.settings.validation.header");
                L11ValidationText.Text = LocaleSetting.GetLocalizedString("tab.advanced.settings.validation.text");
                showHideValidationBox(L11ValidationBox, false, 0.35);
            }

            demosEnabled = p.Developer_FeatureLevelIndex >= 3;
            l10_demo.IsEnabled = demosEnabled;
            l10_gt1.IsEnabled = demosEnabled;
            l10_gt2.IsEnabled = demosEnabled;
            l10_pt.IsEnabled = demosEnabled;

            if (!demosEnabled)
            {
                p.Slingshot_IsDemoChecked = false;
                p.Slingshot_IsGraphicsTest1Checked = false;
                p.Slingshot_IsGraphicsTest2Checked = false;
                p.Slingshot_IsPhysicsTestChecked = false;
                AdvancedSettingsPanel10.IsEnabled = false;

                L10ValidationHeader.Text = LocaleSetting.GetLocalizedString("tab.advanced.settings.dxlevel.header");
                L10ValidationText.Text = LocaleSetting.GetLocalizedString("tab.advanced.settings.dxlevel10.text");
                showHideValidationBox(L10ValidationBox, true, 0.35);
            }
            else
            {
                L10ValidationHeader.Text = LocaleSetting.GetLocalizedString("tab.advanced.settings.validation.header");
                L10ValidationText.Text = LocaleSetting.GetLocalizedString("tab.advanced.settings.validation.text");
                showHideValidationBox(L10ValidationBox, false, 0.35);
            }

            // Re-applies the fixed-FPS enable state for all three panels and saves the settings.
            EnableFixedFpsChanged(null, null);
        }

        /// <summary>
        /// An edition above zero unlocks the panels and run buttons and then re-applies the level
        /// gating; zero or less shows the score header, locks the three settings panels with a
        /// tooltip and hides the validation boxes. The feature level panel stays enabled in both
        /// cases.
        /// </summary>
        public void InitEdition(int edition)
        {
            ScoreHeader.Visibility = Visibility.Collapsed;

            if (edition > 0)
            {
                FeatureLevelPanel.IsEnabled = true;
                AdvancedSettingsPanel9.IsEnabled = true;
                AdvancedSettingsPanel10.IsEnabled = true;
                AdvancedSettingsPanel11.IsEnabled = true;
                runIceStorm.IsEnabled = true;
                runSlingshot.IsEnabled = true;
                runDuel.IsEnabled = true;

                InitDemosAndTests();

                AdvancedSettingsPanel9.ToolTip = null;
                AdvancedSettingsPanel10.ToolTip = null;
                AdvancedSettingsPanel11.ToolTip = null;
            }
            else
            {
                ScoreHeader.Visibility = Visibility.Visible;
                FeatureLevelPanel.IsEnabled = true;
                AdvancedSettingsPanel9.IsEnabled = false;
                AdvancedSettingsPanel10.IsEnabled = false;
                AdvancedSettingsPanel11.IsEnabled = false;

                showHideValidationBox(L9ValidationBox, false, 0.35);
                showHideValidationBox(L10ValidationBox, false, 0.35);
                showHideValidationBox(L11ValidationBox, false, 0.35);
                AdvancedSettingsPanel9.ToolTip = LocaleSetting.GetLocalizedString("tab.advanced.tooltip.basic");
                AdvancedSettingsPanel10.ToolTip = LocaleSetting.GetLocalizedString("tab.advanced.tooltip.basic");
                AdvancedSettingsPanel11.ToolTip = LocaleSetting.GetLocalizedString("tab.advanced.tooltip.basic");
            }

            // Forces a layout pass so the visibility and enabled changes above take effect on the
            // tab at once.
            TabContainer.UpdateLayout();
        }

        #endregion
    }
}
