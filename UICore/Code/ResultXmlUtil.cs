/*
 * Reads Score and Results objects out of a result XML document through XPath.
 * ExtractTestPartResult reads one workload's primary result, status and preset from the sets
 * section. ExtractTestScore reads one summary entry from the results section that
 * ResultXmlBuilder.AppendResult writes. ExtractTestResults calls both for each test listed in Id,
 * then walks the selected workloads in document order and marks workloads that follow a canceled
 * one as canceled. Missing nodes leave a score's fields unset, while malformed numbers throw.
 */
namespace UICore.Code
{
    using System;
    using System.Globalization;
    using System.Xml;

    public class ResultXmlUtil
    {
        /// <summary>
        /// Extracts Score data from XmlDocument.
        /// </summary>
        /// <param name="doc">XmlDocument object made from the result xml document</param>
        /// <param name="testPartScoreName">Name of the score to extract</param>
        /// <returns></returns>
        public static Score ExtractTestPartResult(XmlDocument doc, string testPartScoreName)
        {
            var returnScore = new Score();
            returnScore.ScoreName = testPartScoreName;
            IFormatProvider doubleFormatter = CultureInfo.InvariantCulture.NumberFormat;
            
            // Selection comes from application_info whether or not the set exists, so a part that
            // is selected but has no set still reports IsSelected.
            var selectedMarker = doc.SelectSingleNode(@"/benchmark/application_info/selected_workloads/selected_workload[@name=""" + testPartScoreName + @"""]") as XmlElement;
            returnScore.IsSelected = selectedMarker != null;

            // Only the first workload of the named set is read.
            var testPart = doc.SelectSingleNode(@"/benchmark/sets/set[name=""" + testPartScoreName + @"""]/workloads/workload") as XmlElement;

            if (testPart == null)
            {
                return returnScore;
            }
           
            var primaryResultNode = testPart.SelectSingleNode("results/result/primary_result") as XmlElement;
            var statusNode        = testPart.SelectSingleNode("results/result/status") as XmlElement;
            var presetNode        = testPart.SelectSingleNode(@"settings/setting[name=""" + Id.Preset + @"""]/value") as XmlElement;

            if (presetNode != null)
            {
                returnScore.Preset = presetNode.InnerXml;
            }

            if (statusNode != null)
            {
                returnScore.Status = statusNode.InnerXml;
                if (statusNode.HasAttribute("code"))
                {
                    // The code attribute must be an integer, because int.Parse throws on anything
                    // else.
                    returnScore.StatusCode = int.Parse(statusNode.GetAttribute("code"), doubleFormatter);
                }
            }

            // A blank or missing primary_result leaves Value unset; invariant parsing reads "12.5"
            // as 12.5 on any locale.
            if (primaryResultNode != null && primaryResultNode.InnerXml.Trim().Length > 0)
            {
                returnScore.Value = Single.Parse(primaryResultNode.InnerXml, doubleFormatter);
            }
            
            return returnScore;
        }

        /// <summary>
        /// Extracts Score data from XmlDocument.
        /// </summary>
        /// <param name="doc">XmlDocument object made from the result xml document</param>
        /// <param name="testScoreName">Name of the score to extract</param>
        /// <returns></returns>
        public static Score ExtractTestScore(XmlDocument doc, string testScoreName)
        {
            var returnScore = new Score();
            returnScore.ScoreName = testScoreName;
            IFormatProvider doubleFormatter = CultureInfo.InvariantCulture.NumberFormat;

            var testScore = doc.SelectSingleNode(@"/benchmark/results/result[name=""" + testScoreName + @"""]") as XmlElement;

            if (testScore == null)
            {
                return returnScore;
            }

            var valueNode = testScore.SelectSingleNode("value") as XmlElement;
            var statusNode = testScore.SelectSingleNode("status") as XmlElement;
            if (statusNode != null)
            {
                returnScore.Status = statusNode.InnerXml;
            }

            if (valueNode != null && valueNode.InnerXml.Trim().Length > 0)
            {
                // Summary values are integers, so decimal text throws here; the empty value
                // written for an invalid overall score skips parsing.
                returnScore.Value = Int32.Parse(valueNode.InnerXml, doubleFormatter);
            }

            return returnScore;
        }

        /// <summary>
        /// Extracts all test scores from XmlDocument.
        /// </summary>
        /// <param name="doc">XmlDocument object made from the result xml document</param>
        /// <returns></returns>
        public static Results ExtractTestResults(XmlDocument doc)
        {
            var returnResults = new Results();

            foreach (string testName in Id.Tests)
            {
                var testResults = new TestResults();
                testResults.TestName = testName;

				var testVersionMarker = doc.SelectSingleNode(@"/benchmark/application_info/test_versions/test_version[@test=""" + testName + @"""]") as XmlElement;
				if (testVersionMarker != null)
				{
					testResults.TestVersion = testVersionMarker.GetAttribute("version");
				}

                // Part scores are filled before test scores because the IsCustom and IsSelected
                // values used below are computed from TestPartScores.
                foreach (string testPartScoreName in Id.TestParts[testName])
                {
                    var score = ExtractTestPartResult(doc, testPartScoreName);
                    testResults.TestPartScores[testPartScoreName] = score;
                }

                foreach (string testScoreName in Id.TestScores[testName])
                {
                    var score = ExtractTestScore(doc, testScoreName);
                    // The preset is the test's default preset name, with "_custom" appended when
                    // any score-affecting part is custom.
                    score.Preset = testResults.IsCustom ? Id.TestDefaultPresets[testName] + "_custom" : Id.TestDefaultPresets[testName];
                    score.IsSelected = testResults.IsSelected;
                    testResults.TestScores[testScoreName] = score;
                }

                returnResults.TestResults[testName] = testResults;
            }

            var canceled = false;
            var selectedWorkloads = doc.SelectNodes(@"/benchmark/application_info/selected_workloads/selected_workload");
			// Follows the selected_workload order in the document: with A, B and C selected and B
			// canceled, C is marked canceled and A is left as it is; names that getScore cannot
			// map are skipped.
			foreach (var selectedWorkload in selectedWorkloads)
			{
                var element = selectedWorkload as XmlElement;
                var score = returnResults.getScore(element.GetAttribute("name"));

                // Handle canceled and skipped tests
                if (score != null)
                {
                    if (score.IsCanceled)
                    {
                        canceled = true;
                    }

                    // Score is not canceled or error, set it to canceled if some prior workload was canceled.
                    else if (canceled && !score.IsStatus)
                    {
                        score.SetCanceledStatus();
                    }
                }
                
            }

            return returnResults;
        }
    }
}
