using System;
using System.ComponentModel;
using Calvirel.BrabeLor.Utils;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// A clip that the timeline manager makes from a library tile.
    /// </summary>
    public class MovieElement : IMovieElement, INotifyPropertyChanged
    {
        private TimeSpan startTime;
        private TimeSpan stopTime;

        public event PropertyChangedEventHandler PropertyChanged;

        public MovieElement(LibraryName lane, string name, TimeSpan startTime, TimeSpan stopTime)
        {
            UniqueID = Guid.NewGuid();
            LibraryType = lane;
            Name = name;
            this.startTime = startTime;
            this.stopTime = stopTime;
        }

        /// <summary>
        /// The clip's own id, not the tile's.
        /// </summary>
        public Guid UniqueID { get; private set; }

        /// <summary>
        /// The lane the clip is in.
        /// </summary>
        public LibraryName LibraryType { get; private set; }

        /// <summary>
        /// The name of the tile the clip was made from.
        /// </summary>
        public string Name { get; private set; }

        public TimeSpan ReferenceStartTime
        {
            get { return startTime; }
            set
            {
                startTime = value;
                OnTimeChanged("ReferenceStartTime");
            }
        }

        public TimeSpan ReferenceStopTime
        {
            get { return stopTime; }
            set
            {
                stopTime = value;
                OnTimeChanged("ReferenceStopTime");
            }
        }

        /// <summary>
        /// The clip's length in timeline units, which the view draws as its width.
        /// </summary>
        public double Width
        {
            get { return SelfDefineConvert.ConvertTimeSpanToDouble(stopTime - startTime); }
        }

        private void OnTimeChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                PropertyChanged(this, new PropertyChangedEventArgs("Width"));
            }
        }
    }
}
