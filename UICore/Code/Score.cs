namespace UICore.Code
{
    using System;

    /// <summary>
    /// One named score or part score read from a result document. Status, StatusCode and IsSelected
    /// together decide whether it counts.
    /// </summary>
    public class Score
    {
        private string preset;

        public Score()
        {
            ScoreName = Id.Unknown;
            Value     = 0.0f;
            Preset    = "";
            Status    = "";
        }

        public string ScoreName { get; set; }

        public float Value { get; set; }

        public string Preset {
            get
            {
                return preset;
            }
            set
            {
                // "fl9" is stored as Id.PresetL9Performance, so comparisons against the default
                // presets match it.
                if (value == "fl9")
                { 
                    preset = Id.PresetL9Performance;
                }
                else
                {
                    preset = value;
                }
            }
        }

        public string Status { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// Returns the name of the test where this score belongs.
        /// </summary>
        public string TestName
        {
            get
            {
                return Id.getTestNameByScoreName(ScoreName);
            }
        }

        /// <summary>
        /// Returns the type of the score.
        /// </summary>
        public ScoreType ScoreType
        {
            get
            {
                return Id.getScoreTypeByScoreName(ScoreName);
            }
        }

        /// <summary>
        /// Returns false if the score preset and settings are not default or the score is otherwise invalid.
        /// </summary>
        public bool IsScoreValid
        {
            get
            {
                return isScoreValid(Id.TestDefaultPresets[this.TestName], false);
            }
        }

        /// <summary>
        /// Returns false if the score is invalid.
        /// </summary>
        public bool isScoreValid(bool validCustomSettings)
        {
            return isScoreValid(Id.TestDefaultPresets[this.TestName], validCustomSettings);
        }

        public bool isScoreValid(string requiredPreset, bool validCustomSettings)
        {
            // A differing preset passes only if it starts with the required one, contains
            // "custom", and the caller allows custom settings. For example, required + "_custom"
            // passes with validCustomSettings true.
            if (Preset != requiredPreset)
            {
                // Check if it's ok to make score valid with custom settings.
                if (false == Preset.StartsWith(requiredPreset) ||
                    false == Preset.Contains("custom") ||
                    false == validCustomSettings)
                {
                        return false;
                }
            }
            if (false == IsSelected)
            {
                return false;
            }
            if (false == IsValuePresent)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the value rounded down to the closest integer.
        /// </summary>
        public int IntValue
        {
            get
            {
                // Floors the value, so 12.9 gives 12.
                return (int)Math.Floor(this.Value);
            }
        }

        /// <summary>
        /// Returns false if the test that this score belongs to can't be affected by this score.
        /// </summary>
        public bool IsScoreAffecting
        {
            get
            {
                return Id.ScoreAffectingTestParts[TestName].Contains(ScoreName);
            }
        }

        /// <summary>
        /// Returns false if the this score's result was acquired with the default settings of the test.
        /// </summary>        
        public bool IsCustom
        {
            get
            {
                // A score with no value and an empty preset is not treated as custom.
                if (IsValuePresent == false && Preset == "")
                {
                    // Test was probably not run.
                    return false;
                }
                return (Preset != Id.TestDefaultPresets[TestName]);
            }
        }

        public bool IsValuePresent
        {
            get
            {
                // OK means that everything is fine.
                // NotAvailable means that the test was not run or scores are not comparable, 
                // since they were run in an unsupported client version.
                return IsError == false && Value > 0.0f;
            }
        }

        /// <summary>
        /// Returns true if the test got canceled.
        /// </summary>
        public bool IsCanceled
        {
            get
            {
                // Needs both code 1000 and the text "Canceled", the pair SetCanceledStatus writes.
                // It also requires IsSelected.
                return IsSelected && StatusCode == 1000 && Status == "Canceled";
            }
        }

        /// <summary>
        /// Returns true if the test was run, but ran to an error.
        /// </summary>
        public bool IsError
        {
            get
            {
                // An unselected score is never an error. A selected one is an error unless the
                // code is 0 and the status is exactly "OK", so an empty status counts as an error.
                return IsSelected && (StatusCode != 0 || Status != "OK");
            }
        }

        public int StatusCode { get; set; }

        /// <summary>
        /// Returns true if the score has a status code or a status message.
        /// Default or custom preset does not matter.
        /// </summary>
        public bool IsStatus
        {
            get
            {
                // Ignores IsSelected. The cancellation pass in ResultXmlUtil uses it to leave
                // scores that already have a status untouched.
                return (StatusCode > 0 || Status != "");
            }
        }

        /// <summary>
        /// Writes the code and text that IsCanceled checks for. IsCanceled only reports true if the
        /// score is also selected.
        /// </summary>
        internal void SetCanceledStatus()
        {
            StatusCode = 1000;
            Status = "Canceled";
        }
    }
}
