/*
 * Builds one result card as a vertical stack: title, overall score, part scores, state, validation
 * text, scene version, a chart and a details button. The card starts collapsed and transparent and
 * appears only through hideShow. updateScores fills the texts from a test's results and clears the
 * validation line. setValidationState, setValidationErrorState and resolveValidation then rewrite
 * that line as online validation proceeds. updateChart and hideShowChart decide whether the chart
 * is shown.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Artefact.Animation;
using Gui.Code;
using Minotec.BenchmarkUtility.Monitoring;
using UICore.Code;
using UICore.Code.TreeViewResults;

namespace Gui
{
    /// <summary>
    /// One test on the result tab: its scores and state, its online validation, a small chart of
    /// its monitoring data, and a details button that raises DetailsEvent from the item.
    /// </summary>
    public class ResultItem : UserControl
    {
        /// <summary>
        /// Bubbles, so a container can handle Details for all of its items; the event's source is
        /// the item whose button was clicked.
        /// </summary>
        public static readonly RoutedEvent DetailsEvent = EventManager.RegisterRoutedEvent(
            "Details", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ResultItem));

        /// <summary>
        /// Every localized text of the card is looked up as this prefix plus a key; a missing text
        /// shows the bare key.
        /// </summary>
        private const string Prefix = "tab.results.item.";

        private readonly TextBlock m_Title = new TextBlock { FontSize = 16 };
        private readonly TextBlock m_Score = new TextBlock { FontSize = 24 };
        private readonly TextBlock m_PartScores = new TextBlock();
        private readonly TextBlock m_State = new TextBlock();
        private readonly TextBlock m_Validation = new TextBlock();
        private readonly TextBlock m_SceneVersion = new TextBlock();
        private readonly ResultChart m_Chart = new ResultChart { Height = 120 };
        private readonly Button m_Details = new Button();

        public ResultItem()
        {
            m_Details.Content = Utils.GetLocalizedString("details", Prefix);
            m_Details.HorizontalAlignment = HorizontalAlignment.Left;
            m_Details.Click += (sender, e) => RaiseEvent(new RoutedEventArgs(DetailsEvent, this));
            StackPanel panel = new StackPanel { Margin = new Thickness(8) };
            foreach (UIElement element in new UIElement[] { m_Title, m_Score, m_PartScores, m_State, m_Validation, m_SceneVersion, m_Chart, m_Details })
            {
                panel.Children.Add(element);
            }
            Content = panel;
            // The card starts hidden at zero opacity, so hideShow(true) fades it in from nothing.
            Visibility = Visibility.Collapsed;
            Opacity = 0;
        }

        public UIElement SceneVersion
        {
            get { return m_SceneVersion; }
        }

        /// <summary>
        /// The promotion item shows only the teaser chart: no scores, states or details.
        /// </summary>
        public bool Promo
        {
            set
            {
                Visibility partsVisibility = value ? Visibility.Collapsed : Visibility.Visible;
                m_Score.Visibility = partsVisibility;
                m_PartScores.Visibility = partsVisibility;
                m_State.Visibility = partsVisibility;
                m_Details.Visibility = partsVisibility;
                // Setting false keeps whatever title is already shown; updateScores writes it
                // again.
                m_Title.Text = value ? Utils.GetLocalizedString("promo", Prefix) : m_Title.Text;
            }
        }

        public void hideShowChart(bool show)
        {
            // The chart is shown only when asked for and when a model exists, so an empty chart
            // area never appears.
            m_Chart.Visibility = show && m_Chart.plotModel.Model != null ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Fades the item in or out after the delay.
        /// </summary>
        public void hideShow(bool show, double delay)
        {
            if (show)
            {
                this.AutoAlphaTo(1, 0.3, AnimationTransitions.QuadEaseOut, delay);
            }
            else
            {
                this.AutoAlphaCollapsedTo(0, 0.3, AnimationTransitions.QuadEaseOut, delay);
            }
        }

        public void setValidationState(ValidationStateEnum state)
        {
            // Any state other than in progress clears the validation line.
            m_Validation.Text = state == ValidationStateEnum.ValidationInProgress ? Utils.GetLocalizedString("validationInProgress", Prefix) : "";
        }

        public void setValidationErrorState(Error error)
        {
            // A null error shows the generic failure text; otherwise the error's localized
            // message, or its short message when no localized text exists.
            m_Validation.Text = error == null ? Utils.GetLocalizedString("validationFailed", Prefix) : Utils.GetLocalizedErrorMessage(error);
        }

        /// <summary>
        /// Shows the test's entry of the results service's answer: its validated overall score.
        /// </summary>
        public void resolveValidation(dynamic json)
        {
            // The cast to string takes the overallScore entry of the service's answer as text,
            // appended after the localized "validated" word.
            m_Validation.Text = Utils.GetLocalizedString("validated", Prefix) + " " + (string)json["overallScore"];
        }

        /// <summary>
        /// Draws the builders' series with the events; without data the chart is cleared.
        /// </summary>
        public void updateChart(string title, List<UiDataBuilder> data, UiEventsBuilder events)
        {
            // Either builder being null clears the model, so a later hideShowChart(true) keeps the
            // chart collapsed.
            if (data == null || events == null)
            {
                m_Chart.plotModel.Model = null;
                m_Chart.Visibility = Visibility.Collapsed;
                return;
            }
            m_Chart.plotModel.createChart(title, data, events, false);
            m_Chart.Visibility = Visibility.Visible;
        }

        public void updateScores(TestResults results)
        {
            // Test names use the basic tab's prefix rather than this card's; an untranslated name
            // shows as-is.
            m_Title.Text = Utils.GetLocalizedString(results.TestName, "tab.basic.test.");
            Score overall = results.GetScoreByType(ScoreType.OVERALL_SCORE);
            // Without an overall score the card shows "-" rather than zero.
            m_Score.Text = overall.IsValuePresent ? overall.IntValue.ToString() : "-";
            string parts = "";
            // Example: graphics 5000 and physics 4000 present, combined absent, no localized
            // texts: "GRAPHICS_SCORE 5000  PHYSICS_SCORE 4000  ", then trimmed at the end.
            foreach (ScoreType type in new[] { ScoreType.GRAPHICS_SCORE, ScoreType.PHYSICS_SCORE, ScoreType.COMBINED_SCORE })
            {
                Score part = results.GetScoreByType(type);
                if (part.IsValuePresent)
                {
                    parts += Utils.GetLocalizedString(type.ToString(), Prefix) + " " + part.IntValue + "  ";
                }
            }
            m_PartScores.Text = parts.Trim();
            // Precedence: an error hides canceled, and canceled hides custom; a plain finished run
            // shows no state.
            m_State.Text = results.IsError ? Utils.GetLocalizedString("error", Prefix)
                : results.IsCanceled ? Utils.GetLocalizedString("canceled", Prefix)
                : results.IsCustom ? Utils.GetLocalizedString("custom", Prefix) : "";
            // Example: TestVersion "1.2" shows as "v1.2"; a null version leaves the line empty.
            m_SceneVersion.Text = results.TestVersion == null ? "" : "v" + results.TestVersion;
            // A new result's validation is not known yet, so the text from the former result is
            // cleared.
            m_Validation.Text = "";
        }
    }
}
