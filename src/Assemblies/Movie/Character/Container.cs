/*
 * Screen container for one character's movies. Awake publishes this object as the static
 * Container.instance that the child assemblies read. Prepare's delegate returns false until
 * characterType is set. Perform registers Escape handling, creates the background, the thumbnail
 * list parts, the character picture and the back button, then loads that character's movie list
 * into modelList for ThumbnailList.
 */
using System.Collections;
using UnityEngine;

using ZennoVik.Assemblies.Core;

namespace Assemblies.Movie.Character
{
    public class Container: ZennoVik.Assemblies.Core.Container
    {
        private Models.Movie.CharacterType _characterType;
        /// <summary>
        /// Shared with ThumbnailList, whose prepare delegate returns false until this list reports
        /// isLoadCompleted.
        /// </summary>
        private Models.Movie.List _modelList = new Models.Movie.List();

        public Models.Movie.CharacterType characterType
        {
            get
            {
                return _characterType;
            }
            set
            {
                if (_characterType != value)
                {
                    _characterType = value;
                }
            }
        }

        public Models.Movie.List modelList
        {
            get
            {
                return _modelList;
            }
            set
            {
                if (_modelList != value)
                {
                    _modelList = value;
                }
            }
        }

        #region Standard

        /// <summary>
        /// Holds the Container that awoke most recently; a later instance replaces an earlier one.
        /// </summary>
        private static Container _instance;
        public new static Container instance
        {
            get
            {
                return _instance;
            }
        }

        public override void Awake()
        {
            _instance = this;
        }

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
                {
                    if (Models.Movie.CharacterType.Nothing == characterType)
                    {
                        return false;
                    }

                    return true;
                }
            );
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            // Two Escape key-up handlers are registered for this container: this one through
            // Root.instance to ConfirmBackToHome, and the last one through Root.currentRoot to
            // OnBackKeyDown.
            Root.instance.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, Root.instance.ConfirmBackToHome);

            this.Instantiate<Background>();
            this.Instantiate<ThumbnailListBackground>();
            this.Instantiate<ThumbnailListBlocker>();
            this.Instantiate<ThumbnailListFrame>();
            this.Instantiate<ThumbnailScrollView>();
            this.Instantiate<Character>();
            this.Instantiate<ButtonBack>();

            // Loads this character's movies in Free order; ThumbnailList waits on isLoadCompleted
            // before it lays out entries.
            modelList.LoadMovieListByCharacter(characterType, Models.Movie.List.OrderType.Free);

            ZennoVik.Assemblies.Core.Root.currentRoot.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, OnBackKeyDown);
        }

        #endregion

        private bool OnBackKeyDown()
        {
            Root.instance.ToggleContainer<Movie.List.Container, Assemblies.Movie.Character.Container>();
            return true;
        }
    }
}
