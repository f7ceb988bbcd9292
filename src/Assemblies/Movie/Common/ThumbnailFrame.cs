/*
 * Image pieces that make up a movie thumbnail: frame, lock overlay, thumbnail picture, status mark
 * and mask. The frame and the picture search their parents for the enclosing Thumbnail during
 * preparation and read its model, so they depend on that Thumbnail already holding a model. The
 * mark takes its type from the Thumbnail that creates it. Pieces without special state only report
 * ready and wait on the base Perform.
 */
using UnityEngine;

using ZennoVik.Utilities;
using DAO.Prefs;

namespace Assemblies.Movie.Common
{
    public class ThumbnailFrame : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        public ThumbnailFrame()
        {
        }



        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
            {
                // A frame created for a movie that has already been watched starts in the watched
                // colour. For a first viewing, Thumbnail.PlayFullScreenMovie calls
                // ChangeWatchedColor later.
                if (GameDataMovie.WatchedMovie(this.GetComponentInParent<Thumbnail>().model.ID))
                {
                    ChangeWatchedColor();
                }

                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }

        /// <summary>
        /// Sets the frame colour from a hex RGB string; nothing in this class sets it back.
        /// </summary>
        public void ChangeWatchedColor()
        {
            color = ColorParser.RGB("ffb1d1");
        }
    }

    public class ThumbnailFrameLock : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        public ThumbnailFrameLock()
        {
        }



        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
            {
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }
    }

    public class ThumbnailImage : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        public ThumbnailImage()
        {
        }



        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
            {
                // Both the sprite sheet and the image name come from the parent Thumbnail's model,
                // so the picture follows whichever movie that Thumbnail holds at preparation time.
                var model = gameObject.GetComponentInParent<Thumbnail>().model;

                spriteSheetName = model.DeterminateThumbnailSpriteSheetName();
                imageName = model.DeterminateThumbnailImageName();

                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }
    }

    public class ThumbnailMark : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        /// <summary>
        /// Defaults to Nothing, so a mark whose type is never set reports false from preparation.
        /// </summary>
        private Type _type;

        public enum Type
        {
            Nothing = 0,
            Newly = 1,
            Watched = 2,
        }

        public ThumbnailMark()
        {
        }

        public Type type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    _type = value;
                }
            }
        }

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
            {
                if (type == Type.Nothing)
                {
                    return false;
                }

                // Nothing has already returned false, so only Newly and Watched are handled here,
                // each with its own list image.
                switch (type)
                {
                    case Type.Newly:
                        imageName = "mark_new_list";
                        break;
                    case Type.Watched:
                        imageName = "mark_watched_list";
                        break;
                }

                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }
    }

    public class ThumbnailMask : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        public ThumbnailMask()
        {
        }



        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
            {
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }
    }
}
