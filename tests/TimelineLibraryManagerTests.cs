/*
 * Exercises the timeline manager's edits on the animation and music lanes through its shared
 * singleton. The edits are inserting library tiles, swapping, moving and resizing clips, the
 * overall length, and undo. Times are written in seconds through S. Offsets and widths passed to
 * the manager are in units of a tenth of a second, so 10 units move a clip by one second. Each
 * test reads the lanes as live collections and checks start and stop times after each call.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using Calvirel.BrabeLor.BLL;
using Calvirel.BrabeLor.Models;
using Xunit;

namespace Calvirel.BrabeLor.CustomerControls.Tests
{
    /// <summary>
    /// One class, so the tests that share the manager do not run at once.
    /// </summary>
    public class TimelineLibraryManagerTests
    {
        private readonly TimelineLibraryManager manager = TimelineLibraryManager.GetInstance();
        private readonly ObservableCollection<IMovieElement> animation;
        private readonly ObservableCollection<IMovieElement> music;

        /// <summary>
        /// xUnit builds a new instance for each test, so clearing both lanes here gives every test
        /// empty lanes on the shared manager.
        /// </summary>
        public TimelineLibraryManagerTests()
        {
            animation = manager.GetTimeline(LibraryName.AnimationTimeLine);
            music = manager.GetTimeline(LibraryName.MusicTimeLine);
            animation.Clear();
            music.Clear();
        }

        private static TimeSpan S(double seconds)
        {
            return TimeSpan.FromSeconds(seconds);
        }

        private IMovieElement AddMusic(double start, double stop)
        {
            // Music clips are built directly and added to the lane without InsertItem, so their
            // times are exactly the ones given.
            IMovieElement clip = new MovieElement(LibraryName.MusicTimeLine, "music", S(start), S(stop));
            music.Add(clip);
            return clip;
        }

        private static double[] Starts(ObservableCollection<IMovieElement> lane)
        {
            return lane.Select(clip => clip.ReferenceStartTime.TotalSeconds).ToArray();
        }

        [Fact]
        public void InsertItemShiftsASequentialLaneFromTheTargetOnOrAppends()
        {
            // An empty target and an unknown target both append. A doll tile becomes a 5-second
            // clip, so the second clip starts at 5.
            manager.InsertItem(new LibraryItem(LibraryName.Dolls, "first"), Guid.Empty);
            manager.InsertItem(new LibraryItem(LibraryName.Dolls, "second"), Guid.NewGuid());
            Assert.Equal(new[] { 0.0, 5.0 }, Starts(animation));

            // An Image tile also lands on the animation lane. Inserted at the clip at index 1, it
            // takes that clip's start of 5 and pushes "second" to 10..15.
            manager.InsertItem(new LibraryItem(LibraryName.Image, "between"), animation[1].UniqueID);

            Assert.Equal(new[] { "first", "between", "second" }, animation.Cast<MovieElement>().Select(clip => clip.Name));
            Assert.Equal(new[] { 0.0, 5.0, 10.0 }, Starts(animation));
            Assert.Equal(S(15), animation[2].ReferenceStopTime);
        }

        [Fact]
        public void SwitchItemSwapsClipsOfOneLaneOnly()
        {
            manager.InsertItem(new LibraryItem(LibraryName.Dolls, "a"), Guid.Empty);
            manager.InsertItem(new LibraryItem(LibraryName.Dolls, "b"), Guid.Empty);
            IMovieElement a = animation[0], b = animation[1];
            // -30 units shortens b by 3 s, from 5..10 to 5..7, so the two clips differ in length.
            manager.UpdateItemWidth(b.UniqueID, LibraryName.AnimationTimeLine, -30, null);
            IMovieElement song = AddMusic(0, 4);

            // The song is on the music lane, so pairing it with an animation clip leaves the lane
            // unchanged.
            manager.SwitchItem(song.UniqueID, LibraryName.MusicTimeLine, a.UniqueID, false);
            Assert.Equal(new[] { a, b }, animation);

            // After the swap the lane is packed from zero again: b (2 s) runs 0..2 and a (5 s)
            // runs 2..7.
            manager.SwitchItem(a.UniqueID, LibraryName.AnimationTimeLine, b.UniqueID, false);
            Assert.Equal(new[] { b, a }, animation);
            Assert.Equal(new[] { 0.0, 2.0 }, Starts(animation));
            Assert.Equal(S(7), a.ReferenceStopTime);
        }

        [Fact]
        public void MoveItemLocationMovesByTheOffsetNotBeforeZero()
        {
            IMovieElement clip = AddMusic(2, 4);

            // +10 units is 1 s, so 2..4 becomes 3..5.
            manager.MoveItemLocation(clip, 10, false);
            Assert.Equal(S(3), clip.ReferenceStartTime);
            Assert.Equal(S(5), clip.ReferenceStopTime);

            // -100 units would start the clip at -7 s. The start is held at zero and the 2-second
            // length is kept, giving 0..2.
            manager.MoveItemLocation(clip, -100, false);
            Assert.Equal(TimeSpan.Zero, clip.ReferenceStartTime);
            Assert.Equal(S(2), clip.ReferenceStopTime);
        }

        [Fact]
        public void UpdateItemWidthPushesAudioClipsAndKeepsOneUnit()
        {
            IMovieElement a = AddMusic(0, 5), b = AddMusic(6, 8);

            // +20 units stretches a to 0..7. Since b at 6 would overlap, it is pushed to 7..9 and
            // keeps its length, and both clips come back as changed.
            ArrayList changed = manager.UpdateItemWidth(a.UniqueID, LibraryName.MusicTimeLine, 20, null);
            Assert.Equal(S(7), a.ReferenceStopTime);
            Assert.Equal(new[] { 7.0, 9.0 }, new[] { b.ReferenceStartTime.TotalSeconds, b.ReferenceStopTime.TotalSeconds });
            Assert.Equal(new object[] { a, b }, changed.ToArray());

            // A change of zero returns null rather than an empty list.
            Assert.Null(manager.UpdateItemWidth(a.UniqueID, LibraryName.MusicTimeLine, 0, null));

            // -1000 units would end a before its start, so a keeps one unit (0.1 s). b is left
            // alone and is not reported.
            changed = manager.UpdateItemWidth(a.UniqueID, LibraryName.MusicTimeLine, -1000, null);
            Assert.Equal(S(0.1), a.ReferenceStopTime);
            Assert.Equal(new object[] { a }, changed.ToArray());
            // Shrinking a clip that is already one unit long changes nothing, so the call returns
            // null again.
            Assert.Null(manager.UpdateItemWidth(a.UniqueID, LibraryName.MusicTimeLine, -5, null));
        }

        [Fact]
        public void GetMaxValueIsTheLatestStopOfAllLanesInUnits()
        {
            // With empty lanes the maximum is 0.
            Assert.Equal(0, manager.GetMaxValue());

            manager.InsertItem(new LibraryItem(LibraryName.Dolls, "doll"), Guid.Empty);
            AddMusic(3, 9);

            // The doll clip stops at 5 s and the music clip at 9 s. The later stop, 9 s, is 90
            // units.
            Assert.Equal(90, manager.GetMaxValue(), 6);
        }

        [Fact]
        public void UndoPutsBackAResizeAndAMove()
        {
            IMovieElement a = AddMusic(0, 5), b = AddMusic(6, 8);
            // As the resize thumb does: old values at the start, the stop change at the end.
            ArrayList oldValues = manager.GetOldValues(LibraryName.MusicTimeLine);
            manager.UpdateItemWidth(a.UniqueID, LibraryName.MusicTimeLine, 30, null);
            // +30 units moves a's stop to 8, so the change recorded to go back is 5 - 8 = -3 s.
            oldValues.Add(S(5) - a.ReferenceStopTime);
            manager.UpdateItemWidthCompleted(a.UniqueID, LibraryName.MusicTimeLine, oldValues);

            // Undo must restore a to 0..5 and b, which the resize pushed along, to 6..8.
            manager.Undo();
            Assert.Equal(S(5), a.ReferenceStopTime);
            Assert.Equal(new[] { 0.0, 6.0 }, Starts(music));
            Assert.Equal(S(8), b.ReferenceStopTime);

            // As the arrow keys do: moves while held, the offset recorded on release.
            manager.MoveItem(b.UniqueID, LibraryName.MusicTimeLine, S(0.2));
            manager.MoveItem(b.UniqueID, LibraryName.MusicTimeLine, S(0.2));
            // The two 0.2-second moves put b at 6.4..8.4, so the offset recorded is 6 - 6.4 = -0.4
            // s.
            manager.UpdateItemLeftCompleted(b, S(6) - b.ReferenceStartTime);

            manager.Undo();
            Assert.Equal(S(6), b.ReferenceStartTime);
            Assert.Equal(S(8), b.ReferenceStopTime);
        }
    }
}
