using System.Collections.Generic;
using System.Web;

namespace WebConsole.Plugins
{
    /// <summary>
    /// The perspectives the objects file gives it; changing perspective hides the current one and
    /// initialises and shows the new one. Login takes one per session from the container and keeps
    /// it in the session as "PerspectiveManager".
    /// </summary>
    public class PerspectiveManager : IPerspectiveManager
    {
        private readonly Dictionary<string, IPerspective> perspectives = new Dictionary<string, IPerspective>();
        private string defaultPerspectiveName;
        private IPerspective currentPerspective;

        public string DefaultPerspectiveName
        {
            get { return defaultPerspectiveName; }
            set { defaultPerspectiveName = value; }
        }

        /// <summary>The perspectives by name.</summary>
        public IDictionary<string, IPerspective> Perspectives
        {
            get { return perspectives; }
        }

        /// <summary>
        /// The perspective shown; before the first change, the one log-on chose for the user
        /// (session "InitialPerspectiveName"), else DefaultPerspectiveName.
        /// </summary>
        public IPerspective CurrentPerspective
        {
            get
            {
                if (currentPerspective == null)
                {
                    string initial = HttpContext.Current == null ? null : HttpContext.Current.Session["InitialPerspectiveName"] as string;
                    ChangePerspective(initial ?? defaultPerspectiveName);
                }
                return currentPerspective;
            }
        }

        public void ChangePerspective(string perspectiveName)
        {
            IPerspective next = perspectives[perspectiveName];
            if (currentPerspective != null && currentPerspective != next)
            {
                currentPerspective.Hide();
            }
            next.Init();
            next.Show();
            currentPerspective = next;
        }
    }
}
