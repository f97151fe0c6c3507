using Minotec.BenchmarkUtility;
using System.Collections.Generic;

namespace UICore.Code
{
	/// <summary>
	/// Scores of one test: TestScores holds overall scores, TestPartScores holds the parts.
	/// </summary>
	public class TestResults
	{
		public string TestName;
		public Dictionary<string, Score> TestScores = new Dictionary<string, Score>();     // key is scorename, for which one may have scores
		public Dictionary<string, Score> TestPartScores = new Dictionary<string, Score>(); // key is scorename
		
		public bool IsCustom             // Anything custom => return true
		{
			get
			{
				foreach (var testPart in TestPartScores.Values)
				{
					if (testPart.IsScoreAffecting)
					if (testPart.IsCustom) return true;
				}
				return false;
			}
		}

		public bool IsError              // Anything error => return true
		{
			get
			{
				foreach (var testPart in TestPartScores.Values)
				{
					if (testPart.IsScoreAffecting)
						if (testPart.IsError) return true;
				}
				return false;
			}
		}

		public bool IsCanceled              // Anything canceled => return true
		{
			get
			{
				foreach (var testPart in TestPartScores.Values)
				{
					// An error anywhere makes every canceled part count, not only score-affecting
					// ones.
					if (IsError || testPart.IsScoreAffecting)
						if (testPart.IsCanceled) return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Overall scores are searched before parts; when nothing matches, an empty Score is
		/// returned instead of null.
		/// </summary>
		public Score GetScoreByType(ScoreType type)
		{
			foreach (var testScore in TestScores)
			{
				if (Id.getScoreTypeByScoreName(testScore.Key) == type)
				{
					return testScore.Value;
				}
			}
			foreach (var testPart in TestPartScores) {
				if (Id.getScoreTypeByScoreName(testPart.Key) == type)
				{
					return testPart.Value;
				}
			}
			return new Score();
		}

		public bool HasScores   // return true if test has any scores
		{
			get
			{
				foreach (var testScore in TestScores.Values)
				{
					if (testScore.IsValuePresent) return true;
				}
				foreach (var testPart in TestPartScores.Values)
				{
					if (testPart.IsValuePresent) return true;
				}
				return false;
			}
		}

		public bool IsSelected   // Whether any score present for this test has been selected
		{
			get
			{
				foreach (var testPart in TestPartScores.Values)
				{
					if (testPart.IsSelected) return true;
				}
				return false;
			}
		}

		public string TestVersion { get; set; }

		public bool IsDefaultOnlineValidationOk // Whether any of the scores (parts) affecting default custom settings passed validations
		{
			get
			{
				foreach (var testPart in TestPartScores.Values)
				{
					if (testPart.IsScoreAffecting && testPart.IsScoreValid) return true;
				}
				return false;
			}
		}
	}

	public class Results
	{
		public Dictionary<string, TestResults> TestResults = new Dictionary<string, TestResults>();

		public bool IsTestSelected(string testName)
		{
			return TestResults.ContainsKey(testName) && TestResults[testName].IsSelected;
		}

		public bool IsDefaultOnlineValidationOk // Whether any of the scores (parts) affecting default custom settings passed validations
		{
			get
			{
				foreach (var testResult in TestResults.Values)
				{
					if (testResult.IsDefaultOnlineValidationOk) return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Only the part scores are searched; a missing test or name returns null.
		/// </summary>
		public Score getScore(string scoreName)
		{
			string testName = Id.getTestNameByScoreName(scoreName);
			if (TestResults.ContainsKey(testName))
			{
				var testParts = TestResults[testName];
				var testScores = testParts.TestPartScores;
				if (testScores.ContainsKey(scoreName))
				{
					return testScores[scoreName];
				}
			}
			return null;
		}
	}
}
