/*
 * Static helpers that open the app's shared overlays (splash, dialogs, spinner, child lock, menu)
 * on Root.currentRoot and load caller settings and callbacks into them, plus factories that place
 * AppLink elements inside a given container or rect. Each overlay helper works in two steps:
 * ShowContainer<T> on the current root, then GetContainer<T> to fetch the instance and assign
 * fields on it, so most configuration lands after the show call has returned. The dialog and
 * child-lock helpers open nothing while a Loading container exists under the root and return null,
 * so their callers must allow for a null result. The three canned error and request dialogs are
 * thin wrappers that fill ShowDialog's long parameter list with localized text.
 */
using System;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Settings;
using PreviewLabs;
using UnityEngine;
using UnityEngine.Analytics;
using Random = UnityEngine.Random;

namespace ZennoVik.Utilities
{
    public partial class UI : MonoBehaviour
    {
        /// <summary>
        /// Shows the splash with no init callback, then fetches it to attach the finish callback,
        /// so didFinish is set only after ShowContainer has returned.
        /// </summary>
        public static ZennoVik.UI.Splash.Container Splash(ZennoVik.UI.Splash.Container.DidFinishDelegate callback)
        {
            Root.currentRoot.ShowContainer<ZennoVik.UI.Splash.Container>(null);
            ZennoVik.UI.Splash.Container container = Root.currentRoot.GetContainer<ZennoVik.UI.Splash.Container>();
            container.didFinish = callback;
            return container;
        }

        /// <summary>
        /// Every canned dialog in this document goes through this builder. While a Loading
        /// container is present it returns null and shows nothing. Unset nullable style arguments
        /// fall back to fixed defaults: black background at alpha 0 and zero margins and padding,
        /// so a caller passing nothing gets a fully transparent backdrop. Sorting layer, order and
        /// depth are applied only when sortingLayerName is non-empty; with the default empty name,
        /// sortingOrder and depth are ignored even if given.
        /// </summary>
        public static ZennoVik.UI.Dialog.Container ShowDialog(
            string textMessage,
            string textTitle = null,
            string textButtonPositive = "",
            string textButtonNegative = "",
            ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate onSingleTapButtonPositive = null,
            ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate onSingleTapButtonNegative = null,
            ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate onSingleTapButtonClose = null,
            Color? backgroundColor = null,
            float? backgroundAlpha = null,
            int fontSizeMessage = 60,
            int fontSizeTitle = 75,
            int fontSizeButton = 60,
            Vector2? marginMessage = null,
            Vector2? marginTitle = null,
            Vector2? marginButton = null,
            Vector2? paddingContent = null,
            TextAnchor textAnchorMessage = TextAnchor.MiddleCenter,
            bool showButtonClose = false,
            bool hasStopTimeScale = false,
            global::ZennoVik.Assemblies.Core.Rect parent = null,
            string sortingLayerName = "",
            int sortingOrder = 0,
            int depth = 0)
        {
            // MEMO: Loading表示中はダイアログの表示を許可しない（最前面にいるので、ユーザー触れないようにする）
            if (null != Root.currentRoot.GetComponentInChildren<ZennoVik.UI.Loading.Container>())
            {
                return null;
            }

            // Only the sorting settings go through the delegate handed to ShowContainer. Every
            // other setting is assigned on the instance fetched afterwards.
            Root.currentRoot.ShowContainer<ZennoVik.UI.Dialog.Container>(delegate(ZennoVik.UI.Dialog.Container container)
            {
                if (!string.IsNullOrEmpty(sortingLayerName))
                {
                    container.sortingLayerName = sortingLayerName;
                    container.sortingOrder = sortingOrder;
                    container.depth = depth;
                }
            });

            // Fetches the dialog just shown. All remaining fields are written onto this instance
            // before it is returned.
            ZennoVik.UI.Dialog.Container dialog = Root.currentRoot.GetContainer<ZennoVik.UI.Dialog.Container>();
            // Reparenting is optional. With a null parent the dialog stays wherever ShowContainer
            // placed it.
            if (parent != null)
            {
                dialog.transform.SetParent(parent.transform);
            }

            // Example: ShowDialog("Hi") yields backgroundColor black and backgroundAlpha 0, so the
            // backdrop shows no dimming.
            dialog.backgroundColor = backgroundColor.HasValue ? backgroundColor.Value : Color.black;
            dialog.backgroundAlpha = backgroundAlpha.HasValue ? backgroundAlpha.Value : 0f;
            dialog.textTitle = textTitle;
            dialog.textButtonPositive = textButtonPositive;
            dialog.textButtonNegative = textButtonNegative;
            dialog.onSingleTapButtonPositive = onSingleTapButtonPositive;
            dialog.onSingleTapButtonNegative = onSingleTapButtonNegative;
            dialog.onSingleTapButtonClose = onSingleTapButtonClose;
            dialog.fontSizeMessage = fontSizeMessage;
            dialog.fontSizeTitle = fontSizeTitle;
            dialog.fontSizeButton = fontSizeButton;
            dialog.marginMessage = marginMessage.HasValue ? marginMessage.Value : Vector2.zero;
            dialog.marginTitle = marginTitle.HasValue ? marginTitle.Value : Vector2.zero;
            dialog.marginButton = marginButton.HasValue ? marginButton.Value : Vector2.zero;
            dialog.paddingContent = paddingContent.HasValue ? paddingContent.Value : Vector2.zero;
            dialog.textAnchorMessage = textAnchorMessage;
            dialog.showButtonClose = showButtonClose;
            dialog.hasStopTimeScale = hasStopTimeScale;
            dialog.textMessage = textMessage;
            return dialog;
        }

        /// <summary>
        /// Fills ShowDialog with the NetworkError localization keys. The same onClose handler is
        /// wired to the positive, negative and close buttons, so every way of dismissing reaches
        /// it. The negative label is empty and the close button is off. Unlike ShowDialog,
        /// hasStopTimeScale defaults to true here. Like ShowDialog, this returns null while Loading
        /// is shown.
        /// </summary>
        public static ZennoVik.UI.Dialog.Container ShowNetworkErrorDialog(ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate onClose = null, bool hasStopTimeScale = true, string sortingLayerName = "", int sortingOrder = 0, int depth = 0)
        {
            string textTitle = I18N.GetString("Dialog.NetworkError.Title");
            // Arguments are positional and must follow ShowDialog's parameter order exactly. The
            // literals 60, 75, 60 are the message, title and button font sizes, matching
            // ShowDialog's defaults, and the null just before sortingLayerName is the parent rect.
            return ShowDialog(
                I18N.GetString("Dialog.NetworkError.Message"),
                textTitle,
                I18N.GetString("Dialog.NetworkError.ButtonPositive"),
                string.Empty,
                onClose,
                onClose,
                onClose,
                null,
                null,
                60, 75, 60,
                null,
                null,
                null,
                null,
                TextAnchor.MiddleCenter,
                false,
                hasStopTimeScale,
                null,
                sortingLayerName,
                sortingOrder,
                depth
            );
        }

        /// <summary>
        /// Same shape as ShowNetworkErrorDialog, using the StoragePermissionError keys, with
        /// onClose again serving all three buttons.
        /// </summary>
        public static ZennoVik.UI.Dialog.Container ShowStoragePermissionErrorDialog(ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate onClose = null, bool hasStopTimeScale = true, string sortingLayerName = "", int sortingOrder = 0, int depth = 0)
        {
            string textTitle = I18N.GetString("Dialog.StoragePermissionError.Title");
            return ShowDialog(
                I18N.GetString("Dialog.StoragePermissionError.Message"),
                textTitle,
                I18N.GetString("Dialog.StoragePermissionError.ButtonPositive"),
                string.Empty,
                onClose,
                onClose,
                onClose,
                null,
                null,
                60, 75, 60,
                null,
                null,
                null,
                null,
                TextAnchor.MiddleCenter,
                false,
                hasStopTimeScale,
                null,
                sortingLayerName,
                sortingOrder,
                depth
            );
        }

        /// <summary>
        /// Same shape again, using the StoragePermissionRequest keys, with a single positive label
        /// and onClose on every button.
        /// </summary>
        public static ZennoVik.UI.Dialog.Container ShowStoragePermissionRequestDialog(ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate onClose = null, bool hasStopTimeScale = true, string sortingLayerName = "", int sortingOrder = 0, int depth = 0)
        {
            string textTitle = I18N.GetString("Dialog.StoragePermissionRequest.Title");
            return ShowDialog(
                I18N.GetString("Dialog.StoragePermissionRequest.Message"),
                textTitle,
                I18N.GetString("Dialog.StoragePermissionRequest.ButtonPositive"),
                string.Empty,
                onClose,
                onClose,
                onClose,
                null,
                null,
                60, 75, 60,
                null,
                null,
                null,
                null,
                TextAnchor.MiddleCenter,
                false,
                hasStopTimeScale,
                null,
                sortingLayerName,
                sortingOrder,
                depth
            );
        }

        /// <summary>
        /// Shows the spinner and overrides only the properties the caller supplied, leaving the
        /// others at whatever the spinner already holds. A null and an empty labelText are treated
        /// alike and leave the label untouched, so this call cannot clear an earlier label. Show()
        /// is called on the instance after the overrides are written.
        /// </summary>
        public static ZennoVik.UI.Spinner.Container ShowSpinner(
            string labelText = null,
            int? labelFontSize = null,
            Color? backgroundColor = null,
            float? backgroundAlpha = null
        )
        {
            Root.currentRoot.ShowContainer<ZennoVik.UI.Spinner.Container>(null);
            ZennoVik.UI.Spinner.Container spinner = Root.currentRoot.GetContainer<ZennoVik.UI.Spinner.Container>();

            if (! string.IsNullOrEmpty(labelText))
            {
                spinner.labelText.Value = labelText;
            }
            if (labelFontSize.HasValue)
            {
                spinner.labelFontSize.Value = labelFontSize.Value;
            }
            if (backgroundColor.HasValue)
            {
                spinner.backgroundColor.Value = backgroundColor.Value;
            }
            if (backgroundAlpha.HasValue)
            {
                spinner.backgroundAlpha.Value = backgroundAlpha.Value;
            }
            spinner.Show();
            return spinner;
        }

        /// <summary>
        /// Counterpart of ShowSpinner. It hides through the root rather than through the spinner
        /// instance returned earlier.
        /// </summary>
        public static void HideSpinner()
        {
            Root.currentRoot.HideContainer<ZennoVik.UI.Spinner.Container>();
        }

        /// <summary>
        /// Convenience overload that passes null for the show and hide callbacks.
        /// </summary>
        public static ZennoVik.UI.ChildLock.Container ChildLock(
            ZennoVik.UI.ChildLock.Container.OnUnlockDelegate onUnlock,
            global::ZennoVik.Assemblies.Core.Rect parent = null
        )
        {
            return UI.ChildLock(onUnlock, null, null, parent);
        }

        /// <summary>
        /// Shows the child-lock overlay and attaches the three callbacks. Like ShowDialog, it
        /// returns null while a Loading container is present, and then shows no lock and stores no
        /// callback. In the review flow the store and mail links are opened from onUnlock, so they
        /// depend on this lock being shown.
        /// </summary>
        public static ZennoVik.UI.ChildLock.Container ChildLock(
            ZennoVik.UI.ChildLock.Container.OnUnlockDelegate onUnlock,
            ZennoVik.UI.ChildLock.Container.OnShowDelegate onShow,
            ZennoVik.UI.ChildLock.Container.OnHideDelegate onHide,
            global::ZennoVik.Assemblies.Core.Rect parent = null
        )
        {
            // MEMO: Loading表示中は子ロックの表示を許可しない
            if (null != Root.currentRoot.GetComponentInChildren<ZennoVik.UI.Loading.Container>())
            {
                return null;
            }

            Root.currentRoot.ShowContainer<ZennoVik.UI.ChildLock.Container>(null);
            ZennoVik.UI.ChildLock.Container container = Root.currentRoot.GetContainer<ZennoVik.UI.ChildLock.Container>();

            container.onShow = onShow;
            container.onHide = onHide;
            container.onUnlock = onUnlock;

            // Optional reparenting, as in ShowDialog.
            if (parent != null)
            {
                container.transform.SetParent(parent.transform);
            }

            return container;
        }

        /// <summary>
        /// Overload that passes a sortingOrder of 0.
        /// </summary>
        public static ZennoVik.UI.CommonLinks.AppLink AppLink(
            global::ZennoVik.Assemblies.Core.Container container,
            ZennoVik.UI.CommonLinks.AppLink.Type type,
            ZennoVik.UI.CommonLinks.AppLink.Mode mode,
            global::ZennoVik.Assemblies.Core.Rect.Anchor anchor,
            Vector2 position,
            Vector2 imageSize,
            int depth
        )
        {
            return UI.AppLink(container, type, mode, anchor, position, imageSize, depth, 0);
        }

        /// <summary>
        /// Instantiates an AppLink under the given container and copies every placement and
        /// behaviour argument onto it. Unlike the overlay helpers, it does not go through
        /// Root.currentRoot and has no Loading check.
        /// </summary>
        public static ZennoVik.UI.CommonLinks.AppLink AppLink(
            global::ZennoVik.Assemblies.Core.Container container,
            ZennoVik.UI.CommonLinks.AppLink.Type type,
            ZennoVik.UI.CommonLinks.AppLink.Mode mode,
            global::ZennoVik.Assemblies.Core.Rect.Anchor anchor,
            Vector2 position,
            Vector2 imageSize,
            int depth,
            int sortingOrder
        )
        {
            ZennoVik.UI.CommonLinks.AppLink appLink = container.Instantiate<ZennoVik.UI.CommonLinks.AppLink>(null, null);
            appLink.anchor = anchor;
            appLink.depth = depth;
            appLink.mode = mode;
            appLink.position = position;
            appLink.imageSize = imageSize;
            appLink.type = type;
            appLink.sortingOrder = sortingOrder;
            return appLink;
        }

        /// <summary>
        /// Overload that passes a sortingOrder of 0.
        /// </summary>
        public static void AppLinkInRect(
            global::ZennoVik.Assemblies.Core.Rect rect,
            ZennoVik.UI.CommonLinks.AppLink.Type type,
            ZennoVik.UI.CommonLinks.AppLink.Mode mode,
            global::ZennoVik.Assemblies.Core.Rect.Anchor anchor,
            Vector2 position,
            Vector2 imageSize,
            int depth
        )
        {
            UI.AppLinkInRect(rect, type, mode, anchor, position, imageSize, depth, 0);
        }

        /// <summary>
        /// Same field setup as the container form of AppLink, but the link is instantiated under a
        /// Rect.
        /// </summary>
        public static void AppLinkInRect(
            global::ZennoVik.Assemblies.Core.Rect rect,
            ZennoVik.UI.CommonLinks.AppLink.Type type,
            ZennoVik.UI.CommonLinks.AppLink.Mode mode,
            global::ZennoVik.Assemblies.Core.Rect.Anchor anchor,
            Vector2 position,
            Vector2 imageSize,
            int depth,
            int sortingOrder
        )
        {
            // Unlike AppLink, the created link is not returned.
            ZennoVik.UI.CommonLinks.AppLink appLink = rect.Instantiate<ZennoVik.UI.CommonLinks.AppLink>(null, null);
            appLink.depth = depth;
            appLink.anchor = anchor;
            appLink.mode = mode;
            appLink.position = position;
            appLink.imageSize = imageSize;
            appLink.type = type;
            appLink.sortingOrder = sortingOrder;
        }

        /// <summary>
        /// Shows the menu container and stores the close and pavilion callbacks on it. There is no
        /// Loading check here, unlike the dialog and child-lock helpers.
        /// </summary>
        public static ZennoVik.UI.Menu.Container Menu(
            ZennoVik.UI.Menu.Container.OnCloseMenu onCloseMenu,
            ZennoVik.UI.Menu.Container.OnStartPavilion onStartPavilion
        )
        {
            Root.currentRoot.ShowContainer<ZennoVik.UI.Menu.Container>(null);
            ZennoVik.UI.Menu.Container container = Root.currentRoot.GetContainer<ZennoVik.UI.Menu.Container>();
            container.onCloseMenu = onCloseMenu;
            container.onStartPavilion = onStartPavilion;
            return container;
        }
    }
}
