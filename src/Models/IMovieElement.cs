using System;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// A clip in a timeline lane, placed by its start and stop times.
    /// </summary>
    public interface IMovieElement : IItem
    {
        TimeSpan ReferenceStartTime { get; set; }

        TimeSpan ReferenceStopTime { get; set; }
    }
}
