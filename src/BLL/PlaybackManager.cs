using System;

namespace Calvirel.BrabeLor.BLL
{
    /// <summary>
    /// Tells the program's player to halt; the player itself is part of the host program.
    /// </summary>
    public class PlaybackManager
    {
        private static PlaybackManager instance;

        /// <summary>
        /// Raised by Stop; the player halts on it.
        /// </summary>
        public event EventHandler Stopped;

        private PlaybackManager()
        {
        }

        public static PlaybackManager GetInstance()
        {
            if (instance == null)
            {
                instance = new PlaybackManager();
            }
            return instance;
        }

        public void Stop()
        {
            if (Stopped != null)
            {
                Stopped(this, EventArgs.Empty);
            }
        }
    }
}
