using Minotec.BenchmarkUtility;

namespace UICore.Code
{
    /// <summary>
    /// What to do online with a result: validate (post) it, view it, hide it, and on which server.
    /// By default a result is validated on the production server and not opened in a browser.
    /// </summary>
    public class OnlineInstructions
    {
        public OnlineInstructions()
        {
            Validate = true;
            ServerChoice = ServerChoice.Production;
        }

        public bool Validate { get; set; }
        public bool ViewOnline { get; set; }
        public bool HideResult { get; set; }
        public ServerChoice ServerChoice { get; set; }

        public bool IsSomeOnlineFeatureEnabled
        {
            get { return Validate || ViewOnline; }
        }

        public bool IsOnlyValidation
        {
            get { return Validate && !ViewOnline; }
        }
    }
}
