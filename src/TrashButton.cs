/*
 * Provides a button that works as a delete target for drag and drop. Two flags, IsDragEnter and
 * IsDroped, are dependency properties that a style or template can react to.
 * GetEffectForDeleteItem tells a drag handler whether the dragged library item may be dropped
 * here. The drag data has to carry a LibraryName under "Type" and a Guid under "Guid".
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Effects;
using Calvirel.BrabeLor.Libraries;
using Calvirel.BrabeLor.Models;

namespace Calvirel.BrabeLor.CustomerControls
{
    public class TrashButton : Button
    {
        public static readonly DependencyProperty IsDragEnterProperty =
                DependencyProperty.Register("IsDragEnter", typeof(bool), typeof(TrashButton), new PropertyMetadata(false));

        public bool IsDragEnter
        {
            get { return (bool)GetValue(IsDragEnterProperty); }
            set
            {
                // Writing only on a change keeps an equal value that came from a style or trigger
                // from being replaced by a local value.
                if (this.IsDragEnter != value)
                {
                    this.SetValue(IsDragEnterProperty, value);
                }
            }
        }

        public static readonly DependencyProperty IsDropedProperty =
                DependencyProperty.Register("IsDroped", typeof(bool), typeof(TrashButton), new PropertyMetadata(false));

        public bool IsDroped
        {
            get { return (bool)GetValue(IsDropedProperty); }
            set
            {
                if (this.IsDroped != value)
                {
                    this.SetValue(IsDropedProperty, value);
                }
            }
        }

        public DragDropEffects GetEffectForDeleteItem(DragEventArgs e)
        {
            DragDropEffects res = DragDropEffects.None;
            // These unboxing casts need both entries present with those exact types; otherwise
            // they throw before any check.
            LibraryName type = (LibraryName)e.Data.GetData("Type");
            Guid uniqueID = (Guid)e.Data.GetData("Guid");
            switch (type)
            {
                case LibraryName.VideoLibrary:
                case LibraryName.ClipLibrary:
                case LibraryName.FavouriteOverlay:
                case LibraryName.FavouriteBorder:
                case LibraryName.FavouriteFrame:
                case LibraryName.FavouriteSticker:
                case LibraryName.FavouriteText:
                case LibraryName.EffectCaptureVideoLibrary:
                case LibraryName.EffectLibrary:
                case LibraryName.FavouriteEffect:
                case LibraryName.PhotoLibrary:
                    // These library types are always accepted, with Link as the reported effect.
                    res = DragDropEffects.Link;
                    break;
                case LibraryName.MusicLibrary:
                case LibraryName.UserMusicLibrary:
                    // Music is looked up by library and ID, and only items marked removable are
                    // accepted.
                    MusicItem music = (MusicItem)CollectionLibraryManager.GetInstance().GetLibraryItem(type, uniqueID);
                    if (!music.IsRemovable)
                    {
                        res = DragDropEffects.None;
                    }
                    else
                    { res = DragDropEffects.Link; }
                    break;
                // Any other library type is refused.
                default:
                    res = DragDropEffects.None;
                    break;
            }

            return res;
        }
    }
}
