using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Calvirel.BrabeLor.Models;
using Calvirel.BrabeLor.Utils;

namespace Calvirel.BrabeLor.BLL
{
    /// <summary>
    /// Holds the clips of each timeline lane in time order and places them. Sequential lanes
    /// (animation, story, scenery) hold their clips end to end from zero; audio lanes (music,
    /// sounds, voices) keep each clip's own start, and a clip pushes the later clips that it
    /// would overlap to the right. Records the changes that the controls commit as undo steps.
    /// </summary>
    public class TimelineLibraryManager
    {
        /// <summary>
        /// The length of a clip made from a library tile.
        /// </summary>
        public static readonly TimeSpan DefaultClipLength = TimeSpan.FromSeconds(5);

        private static TimelineLibraryManager instance;

        /// <summary>
        /// The lane that the clips made from each library type go to.
        /// </summary>
        private static readonly Dictionary<LibraryName, LibraryName> Lanes = new Dictionary<LibraryName, LibraryName>
        {
            { LibraryName.Music, LibraryName.MusicTimeLine },
            { LibraryName.Sounds, LibraryName.SoundsTimeLine },
            { LibraryName.Voices, LibraryName.VoicesTimeLine },
            { LibraryName.Scenery, LibraryName.SceneryTimeLine },
            { LibraryName.Story, LibraryName.StoryTimeLine },
            { LibraryName.Accessory, LibraryName.AnimationTimeLine },
            { LibraryName.Dolls, LibraryName.AnimationTimeLine },
            { LibraryName.Image, LibraryName.AnimationTimeLine },
            { LibraryName.CustomDrawItem, LibraryName.AnimationTimeLine },
            { LibraryName.CustomScanItem, LibraryName.AnimationTimeLine },
            { LibraryName.SmallDevice, LibraryName.AnimationTimeLine },
            { LibraryName.Big_Device, LibraryName.AnimationTimeLine }
        };

        private readonly Dictionary<LibraryName, ObservableCollection<IMovieElement>> timelines = new Dictionary<LibraryName, ObservableCollection<IMovieElement>>();

        /// <summary>
        /// Each step names a clip, its lane and its values: the starts of clips to put back
        /// (DictionaryEntry id -> start), then the clip's stop change, old minus new.
        /// </summary>
        private readonly Stack<Tuple<Guid, LibraryName, ArrayList>> undoSteps = new Stack<Tuple<Guid, LibraryName, ArrayList>>();

        private TimelineLibraryManager()
        {
        }

        public static TimelineLibraryManager GetInstance()
        {
            if (instance == null)
            {
                instance = new TimelineLibraryManager();
            }
            return instance;
        }

        /// <summary>
        /// The name of the open movie; set by the program.
        /// </summary>
        public string CurrentMovieName { get; set; }

        /// <summary>
        /// The clips of one lane in time order, empty at first; the program binds a list to it.
        /// </summary>
        public ObservableCollection<IMovieElement> GetTimeline(LibraryName lane)
        {
            ObservableCollection<IMovieElement> clips;
            if (!timelines.TryGetValue(lane, out clips))
            {
                clips = new ObservableCollection<IMovieElement>();
                timelines.Add(lane, clips);
            }
            return clips;
        }

        /// <summary>
        /// Copy where a library tile is dragged onto a clip of the lane that its clips go to, Move
        /// where a clip is dragged onto a clip of its own lane, each where the drag allows it;
        /// otherwise None.
        /// </summary>
        public DragDropEffects GetDragDropEffectOnItem(LibraryName sourceType, Guid sourceID, LibraryName targetType, Guid targetID, DragDropEffects allowedEffects)
        {
            LibraryName lane;
            if (Lanes.TryGetValue(sourceType, out lane) && lane == targetType && (allowedEffects & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                return DragDropEffects.Copy;
            }
            if (sourceType == targetType && FindClip(targetType, sourceID) != null && (allowedEffects & DragDropEffects.Move) == DragDropEffects.Move)
            {
                return DragDropEffects.Move;
            }
            return DragDropEffects.None;
        }

        /// <summary>
        /// Makes a clip of the default length from a tile and puts it in the tile's lane at the
        /// target clip's place, or at the lane's end where the target is not in the lane.
        /// </summary>
        public void InsertItem(ILibraryItem item, Guid targetID)
        {
            LibraryName lane = Lanes[item.LibraryType];
            ObservableCollection<IMovieElement> clips = GetTimeline(lane);
            IMovieElement target = FindClip(lane, targetID);
            TimeSpan start = target != null ? target.ReferenceStartTime : clips.Select(clip => clip.ReferenceStopTime).DefaultIfEmpty(TimeSpan.Zero).Max();
            clips.Insert(target != null ? clips.IndexOf(target) : clips.Count, new MovieElement(lane, item.Name, start, start + DefaultClipLength));
            Arrange(lane);
        }

        /// <summary>
        /// Moves a clip by a location in its own pixels: the pointer minus the grab offset.
        /// </summary>
        public void MoveItemLocation(IMovieElement item, double location, bool addToUndo)
        {
            ArrayList oldValues = GetOldValues(item.LibraryType);
            TimeSpan oldStopTime = item.ReferenceStopTime;
            MoveItem(item.UniqueID, item.LibraryType, SelfDefineConvert.ConvertDoubleToTimeSpan(location));
            if (addToUndo)
            {
                AddUndoStep(item, oldValues, oldStopTime);
            }
        }

        /// <summary>
        /// Where both clips are in the source's lane, they trade places.
        /// </summary>
        public void SwitchItem(Guid sourceID, LibraryName sourceType, Guid targetID, bool addToUndo)
        {
            IMovieElement source = FindClip(sourceType, sourceID);
            IMovieElement target = FindClip(sourceType, targetID);
            if (source == null || target == null || source == target)
            {
                return;
            }
            ArrayList oldValues = GetOldValues(sourceType);
            TimeSpan oldStopTime = source.ReferenceStopTime;
            TimeSpan sourceStart = source.ReferenceStartTime;
            // Trading starts and putting the lane in time order again trades the places.
            Shift(source, target.ReferenceStartTime - sourceStart);
            Shift(target, sourceStart - target.ReferenceStartTime);
            Arrange(sourceType);
            if (addToUndo)
            {
                AddUndoStep(source, oldValues, oldStopTime);
            }
        }

        /// <summary>
        /// Moves a clip's start and stop by the offset, not before zero.
        /// </summary>
        public void MoveItem(Guid uniqueID, LibraryName lane, TimeSpan offset)
        {
            IMovieElement clip = FindClip(lane, uniqueID);
            if (clip == null)
            {
                return;
            }
            Shift(clip, offset < -clip.ReferenceStartTime ? -clip.ReferenceStartTime : offset);
            Arrange(lane);
        }

        /// <summary>
        /// Moves a clip's stop by a change in units; a clip keeps at least one unit. Returns the
        /// clips whose times changed, added to the given list or a new one, or null where nothing
        /// changed.
        /// </summary>
        public ArrayList UpdateItemWidth(Guid uniqueID, LibraryName lane, double widthChange, ArrayList changed)
        {
            IMovieElement clip = FindClip(lane, uniqueID);
            if (clip == null)
            {
                return null;
            }
            TimeSpan stop = clip.ReferenceStopTime + SelfDefineConvert.ConvertDoubleToTimeSpan(widthChange);
            TimeSpan shortestStop = clip.ReferenceStartTime + SelfDefineConvert.ConvertDoubleToTimeSpan(1);
            if (stop < shortestStop)
            {
                stop = shortestStop;
            }
            if (stop == clip.ReferenceStopTime)
            {
                return null;
            }
            ObservableCollection<IMovieElement> clips = GetTimeline(lane);
            Dictionary<IMovieElement, TimeSpan> oldStarts = clips.ToDictionary(other => other, other => other.ReferenceStartTime);
            clip.ReferenceStopTime = stop;
            Arrange(lane);
            if (changed == null)
            {
                changed = new ArrayList();
            }
            changed.Add(clip);
            changed.AddRange(clips.Where(other => other != clip && other.ReferenceStartTime != oldStarts[other]).ToArray());
            return changed;
        }

        /// <summary>
        /// The latest stop of all lanes, in units; 0 when there is no clip.
        /// </summary>
        public double GetMaxValue()
        {
            return SelfDefineConvert.ConvertTimeSpanToDouble(timelines.Values.SelectMany(clips => clips).Select(clip => clip.ReferenceStopTime).DefaultIfEmpty(TimeSpan.Zero).Max());
        }

        /// <summary>
        /// The starts of a lane's clips (DictionaryEntry id -> start), kept to undo a change.
        /// </summary>
        public ArrayList GetOldValues(LibraryName lane)
        {
            return new ArrayList(GetTimeline(lane).Select(clip => new DictionaryEntry(clip.UniqueID, clip.ReferenceStartTime)).ToArray());
        }

        /// <summary>
        /// Records a resize as one undo step: the starts to put back, then the stop change.
        /// </summary>
        public void UpdateItemWidthCompleted(Guid uniqueID, LibraryName lane, ArrayList oldValues)
        {
            undoSteps.Push(Tuple.Create(uniqueID, lane, oldValues));
        }

        /// <summary>
        /// Records a move as one undo step; the offset is the old start minus the new one.
        /// </summary>
        public void UpdateItemLeftCompleted(IMovieElement item, TimeSpan offset)
        {
            ArrayList oldValues = new ArrayList();
            oldValues.Add(new DictionaryEntry(item.UniqueID, item.ReferenceStartTime + offset));
            AddUndoStep(item, oldValues, item.ReferenceStopTime + offset);
        }

        /// <summary>
        /// Takes the last recorded step back: the clips listed go back to their starts, the
        /// step's own clip to its start and stop.
        /// </summary>
        public void Undo()
        {
            if (undoSteps.Count == 0)
            {
                return;
            }
            Tuple<Guid, LibraryName, ArrayList> step = undoSteps.Pop();
            LibraryName lane = step.Item2;
            ArrayList values = step.Item3;
            IMovieElement clip = FindClip(lane, step.Item1);
            for (int i = 0; i < values.Count - 1; i++)
            {
                DictionaryEntry entry = (DictionaryEntry)values[i];
                IMovieElement other = FindClip(lane, (Guid)entry.Key);
                if (other == null)
                {
                    continue;
                }
                TimeSpan start = (TimeSpan)entry.Value;
                if (other == clip)
                {
                    // The step's own stop is put back by its stop change below.
                    clip.ReferenceStartTime = start;
                }
                else
                {
                    Shift(other, start - other.ReferenceStartTime);
                }
            }
            if (clip != null)
            {
                clip.ReferenceStopTime += (TimeSpan)values[values.Count - 1];
            }
            Arrange(lane);
        }

        private void AddUndoStep(IMovieElement item, ArrayList oldValues, TimeSpan oldStopTime)
        {
            oldValues.Add(oldStopTime - item.ReferenceStopTime);
            undoSteps.Push(Tuple.Create(item.UniqueID, item.LibraryType, oldValues));
        }

        private IMovieElement FindClip(LibraryName lane, Guid uniqueID)
        {
            ObservableCollection<IMovieElement> clips;
            return timelines.TryGetValue(lane, out clips) ? clips.FirstOrDefault(clip => clip.UniqueID == uniqueID) : null;
        }

        private static void Shift(IMovieElement clip, TimeSpan offset)
        {
            clip.ReferenceStartTime += offset;
            clip.ReferenceStopTime += offset;
        }

        /// <summary>
        /// Puts a lane's clips in order of their starts (clips that start together keep their
        /// order), then places them: end to end from zero in a sequential lane; in an audio lane
        /// a clip that starts before the one before it stops is pushed right to that stop.
        /// </summary>
        private void Arrange(LibraryName lane)
        {
            ObservableCollection<IMovieElement> clips = GetTimeline(lane);
            bool sequential = lane == LibraryName.AnimationTimeLine || lane == LibraryName.StoryTimeLine || lane == LibraryName.SceneryTimeLine;
            List<IMovieElement> ordered = clips.OrderBy(clip => clip.ReferenceStartTime).ToList();
            TimeSpan end = TimeSpan.Zero;
            for (int i = 0; i < ordered.Count; i++)
            {
                IMovieElement clip = ordered[i];
                int index = clips.IndexOf(clip);
                if (index != i)
                {
                    clips.Move(index, i);
                }
                if (sequential || clip.ReferenceStartTime < end)
                {
                    Shift(clip, end - clip.ReferenceStartTime);
                }
                end = clip.ReferenceStopTime;
            }
        }
    }
}
