using System.Windows;

namespace Calvirel.BrabeLor.PresentationHelper
{
    /// <summary>
    /// Keeps the element that the program lays its timeline lanes in, so the controls can make it
    /// as wide as the movie.
    /// </summary>
    public class TimeLineControlManager
    {
        private static TimeLineControlManager instance;

        private TimeLineControlManager()
        {
        }

        public static TimeLineControlManager GetInstance()
        {
            if (instance == null)
            {
                instance = new TimeLineControlManager();
            }
            return instance;
        }

        /// <summary>
        /// The element the lanes are laid in; set by the program.
        /// </summary>
        public FrameworkElement TimeLineControl { get; set; }

        /// <summary>
        /// Sets the width of the lanes' element, where one is set.
        /// </summary>
        public void SetTimeLineWidth(double width)
        {
            if (TimeLineControl != null)
            {
                TimeLineControl.Width = width;
            }
        }
    }
}
