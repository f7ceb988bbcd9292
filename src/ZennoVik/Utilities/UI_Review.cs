/*
 * Decides whether to ask the player for a store review and, if so, leads them from a question
 * dialog to either a review prompt or a support prompt. Show first calls ShouldShow, which reads
 * the cycle mode and its limits from I18N and compares them with counts or timestamps kept in
 * PreviewLabs.PlayerPrefs. A private Review instance carries the background style through the
 * dialogs. Each follow-up dialog is queued on the root sequence and opens only once no Dialog
 * container remains.
 */
using System;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Settings;
using PreviewLabs;
using UnityEngine;
using Object = System.Object;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

namespace ZennoVik.Utilities
{
    public partial class UI : MonoBehaviour
    {
        /// <summary>
        /// Instances are created only by Show, since the constructor is private. Each one holds the
        /// background style used by every dialog in one flow.
        /// </summary>
        public class Review
        {
            #region Delegates
            public delegate void DontShowDelegate();
            public delegate void OnFinishDelegate();
            #endregion

            #region Enums
            /// <summary>
            /// Read from the I18N value Dialog.Review.ShowCycle.Mode as an int. In ShouldShow, None
            /// and any number outside these values return false, and Force also bypasses the
            /// never-show flag.
            /// </summary>
            private enum ShowCycleMode
            {
                None = 0,
                Count = 1,
                Time = 2,
                Force = 3,
            }
            #endregion

            #region Constants
            /// <summary>
            /// Keys containing {0} are formatted with appBuildRevision, so the never-show flag and
            /// the timestamp are kept per build revision.
            /// </summary>
            private const string PREFS_KEY_NEVER_SHOW = "REVIEW_NEVER_SHOW_{0}";
            private const string PREFS_KEY_SHOW_CYCLE_COUNT = "REVIEW_SHOW_CYCLE_COUNT";
            private const string PREFS_KEY_LAST_SHOWN_TIMESTAMP = "REVIEW_LAST_SHOWN_TIMESTAMP_{0}";

            /// <summary>
            /// Filled with the app name, the build revision after a "v" inside the brackets, and
            /// then the question text on a new line.
            /// </summary>
            private const string DIALOG_QUESTION_MESSAGE = "{0}（v{1}）\n{2}";
            private const string SUPPORT_URL = "mailto:{0}?subject={1}&body={2}";
            private const string STORE_URL = "market://details?id={0}";
            #endregion

            #region Private Properties
            public DontShowDelegate dontShow = null;
            private Color backgroundColor;
            private float backgroundAlpha;
            #endregion

            #region Constructor & Destructor
            /// <summary>
            /// Unset style arguments default to blue at alpha 0.75, unlike ShowDialog's own default
            /// of black at 0.
            /// </summary>
            private Review(Color? backgroundColor, float? backgroundAlpha)
            {
                this.backgroundColor = backgroundColor.HasValue ? backgroundColor.Value : Color.blue;
                this.backgroundAlpha = backgroundAlpha.HasValue ? backgroundAlpha.Value : 0.75f;
            }
            #endregion
            
            #region Regular Methods
            private string GetStoreURL()
            {
                return StringExtension.Sprintf(STORE_URL, SettingAbstract<ProjectSetting>.instance.googlePlayPackageName);
            }

            /// <summary>
            /// Builds a mailto link whose address, subject and body all come from localized
            /// strings.
            /// </summary>
            private string GetSupportURL()
            {
                return StringExtension.Sprintf(SUPPORT_URL, I18N.GetString("Support.Mail.Address.Android"), I18N.GetString("Support.Mail.Subject.Android"), I18N.GetString("Support.Mail.Body"));
            }

            /// <summary>
            /// Stores Time.time, the seconds since the app started, under the revision-keyed key
            /// that ShouldShow's Time mode reads back.
            /// </summary>
            private void UpdateLastShownTimestamp()
            {
                PlayerPrefs.SetFloat(StringExtension.Sprintf(PREFS_KEY_LAST_SHOWN_TIMESTAMP, SettingAbstract<BuildSetting>.instance.appBuildRevision), Time.time);
            }
            #endregion

            #region Public Static Methods
            /// <summary>
            /// When ShouldShow says no, only dontShow runs and onFinish is never called. Otherwise
            /// onFinish is handed down to whichever dialog ends the flow: the question's close
            /// button or the chosen follow-up dialog.
            /// </summary>
            public static void Show(DontShowDelegate dontShow = null, OnFinishDelegate onFinish = null, Color? backgroundColor = null, float? backgroundAlpha = null)
            {
                // In Count mode ShouldShow writes the countdown, so each call to Show advances it
                // even when nothing is displayed.
                if (! ShouldShow())
                {
                    if (dontShow != null)
                    {
                        dontShow();
                    }
                    return;
                }

                // The positive answer chains to the review dialog and the negative answer to the
                // support dialog. onFinish is not called at this point; it is carried into the
                // next dialog.
                UI.Review instance = new UI.Review(backgroundColor, backgroundAlpha);
                instance.ShowQuestionDialog(delegate
                {
                    instance.ShowReviewDialogWithWait(onFinish);
                    return true;

                }, delegate
                {
                    instance.ShowSupportDialogWithWait(onFinish);
                    return true;

                }, onFinish);
            }
            #endregion

            #region Private Static Methods
            private static bool ShouldShow()
            {
                // Defaults when the keys are absent: mode 1 (Count), count 3, and one hour, which
                // becomes 3600 seconds.
                ShowCycleMode mode = (ShowCycleMode) I18N.GetInt("Dialog.Review.ShowCycle.Mode", 1);
                int count = I18N.GetInt("Dialog.Review.ShowCycle.Count", 3);
                float time = I18N.GetFloat("Dialog.Review.ShowCycle.Hour", 1F) * 60F * 60F;

                // MEMO: 「二度と表示しない」を押してそもそも表示されていない（ユーザーに見せる必要無し）
                if (mode != ShowCycleMode.Force && PlayerPrefs.GetBool(StringExtension.Sprintf(PREFS_KEY_NEVER_SHOW, SettingAbstract<BuildSetting>.instance.appBuildRevision)))
                {
                    return false;
                }

                switch (mode)
                {
                    case ShowCycleMode.Count:
                        // Worked example with count 3 and nothing stored: the first call reads the
                        // default 3, stores 2 and returns false; the second call stores 1; the
                        // third computes 0, resets the stored value to 3 and returns true. The
                        // prompt therefore appears every third call, and a count of 1 or less
                        // shows it on every call.
                        int remain = PlayerPrefs.GetInt(StringExtension.Sprintf(PREFS_KEY_SHOW_CYCLE_COUNT, SettingAbstract<BuildSetting>.instance.appBuildRevision), count) - 1;
                        if (remain <= 0)
                        {
                            PlayerPrefs.SetInt(StringExtension.Sprintf(PREFS_KEY_SHOW_CYCLE_COUNT, SettingAbstract<BuildSetting>.instance.appBuildRevision), count);
                            return true;
                        }
                        else
                        {
                            PlayerPrefs.SetInt(StringExtension.Sprintf(PREFS_KEY_SHOW_CYCLE_COUNT, SettingAbstract<BuildSetting>.instance.appBuildRevision), remain);
                            return false;
                        }
                    
                    case ShowCycleMode.Time:
                        // With no stored timestamp, the default is the current time, so the
                        // difference is 0 and the prompt shows only if the configured hours are 0
                        // or less. After a recorded display, it waits until at least that many
                        // seconds of Time.time have passed.
                        float current = Time.time;
                        float timestamp = PlayerPrefs.GetFloat(StringExtension.Sprintf(PREFS_KEY_LAST_SHOWN_TIMESTAMP, SettingAbstract<BuildSetting>.instance.appBuildRevision), current);
                        return time <= current - timestamp;

                    case ShowCycleMode.Force:
                        return true;
                }

                return false;
            }
            #endregion

            #region Private Methods
            /// <summary>
            /// Asks the opening question with a close button and no title. The close handler
            /// records the timestamp and calls onFinish directly, while the two answer buttons run
            /// the handlers built in Show. The positive label comes from the
            /// Question.ButtonPositive key and the negative label from Question.ButtonNegative.
            /// </summary>
            private void ShowQuestionDialog(ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate onSingleTapButtonPositive, ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate onSingleTapButtonNegative, OnFinishDelegate onFinish = null)
            {
                string textButtonNegative = I18N.GetString("Dialog.Review.Question.ButtonPositive");
                UI.ShowDialog(
                    StringExtension.Sprintf(DIALOG_QUESTION_MESSAGE, I18N.GetString("Dialog.Review.AppName"), SettingAbstract<BuildSetting>.instance.appBuildRevision, I18N.GetString("Dialog.Review.Question.Message")),
                    null,
                    textButtonNegative,
                    I18N.GetString("Dialog.Review.Question.ButtonNegative"),
                    onSingleTapButtonPositive,
                    onSingleTapButtonNegative,
                    delegate
                    {
                        this.UpdateLastShownTimestamp();
                        if (onFinish != null)
                        {
                            onFinish();
                        }
                        return true;
                    },
                    backgroundColor,
                    backgroundAlpha,
                    fontSizeMessage: 60,
                    fontSizeTitle: 75,
                    fontSizeButton: 60,
                    showButtonClose: true
                );
            }

            /// <summary>
            /// Queues the review dialog on the root sequence named ReviewDialog. The wait delegate
            /// reports false while any Dialog container is still found, so ShowReviewDialog runs
            /// only after the question dialog has left the root.
            /// </summary>
            private void ShowReviewDialogWithWait(OnFinishDelegate onFinish = null)
            {
                Root.currentRoot.sequence.Init("ReviewDialog").WaitForResult(delegate
                {
                    if (Root.currentRoot.GetContainer<ZennoVik.UI.Dialog.Container>() != null)
                    {
                        return false;
                    }

                    return true;
                })
                .Add(delegate
                {
                    this.ShowReviewDialog(onFinish);
                })
                .Run();
            }

            /// <summary>
            /// Review prompt with three outcomes. Positive raises the child lock, and only its
            /// unlock opens the store and sets the never-show flag; the timestamp and onFinish run
            /// right after the lock is requested, not after unlock, so a lock that is never passed
            /// leaves the flag unset. Negative sets the never-show flag directly. Close only
            /// records the timestamp, so the prompt can come back in a later cycle.
            /// </summary>
            private void ShowReviewDialog(OnFinishDelegate onFinish = null)
            {
                string textTitle = I18N.GetString("Dialog.Review.Title");
                UI.ShowDialog(
                    I18N.GetString("Dialog.Review.Message"),
                    textTitle,
                    I18N.GetString("Dialog.Review.ButtonPositive"),
                    I18N.GetString("Dialog.Review.ButtonNegative"),
                    delegate
                    {
                        // MEMO: ガイド用なので、子供ロックを掛ける
                        UI.ChildLock(delegate
                        {
                            Application.OpenURL(this.GetStoreURL());
                            PlayerPrefs.SetBool(StringExtension.Sprintf(PREFS_KEY_NEVER_SHOW, SettingAbstract<BuildSetting>.instance.appBuildRevision), true);
                            PlayerPrefs.Flush();
                        });

                        this.UpdateLastShownTimestamp();
                        if (onFinish != null)
                        {
                            onFinish();
                        }
                        return true;
                    },
                    delegate
                    {
                        PlayerPrefs.SetBool(StringExtension.Sprintf(PREFS_KEY_NEVER_SHOW, SettingAbstract<BuildSetting>.instance.appBuildRevision), true);
                        PlayerPrefs.Flush();
                        this.UpdateLastShownTimestamp();
                        if (onFinish != null)
                        {
                            onFinish();
                        }
                        return true;
                    },
                    delegate
                    {
                        this.UpdateLastShownTimestamp();
                        if (onFinish != null)
                        {
                            onFinish();
                        }
                        return true;
                    },
                    backgroundColor,
                    backgroundAlpha,
                    fontSizeMessage: 60,
                    fontSizeTitle: 75,
                    fontSizeButton: 60,
                    textAnchorMessage: TextAnchor.MiddleCenter,
                    showButtonClose: true
                );
            }

            /// <summary>
            /// Same wait-then-show pattern as ShowReviewDialogWithWait, under the sequence name
            /// SupportDialog.
            /// </summary>
            private void ShowSupportDialogWithWait(OnFinishDelegate onFinish = null)
            {
                Root.currentRoot.sequence.Init("SupportDialog").WaitForResult(delegate
                {
                    if (Root.currentRoot.GetContainer<ZennoVik.UI.Dialog.Container>() != null)
                    {
                        return false;
                    }

                    return true;
                })
                .Add(delegate
                {
                    this.ShowSupportDialog(onFinish);
                })
                .Run();
            }

            /// <summary>
            /// Support prompt with a single answer button. Its handler raises the child lock, whose
            /// unlock opens the mail link, then records the timestamp and calls onFinish without
            /// waiting for the unlock. No never-show flag is set on this path, so the review cycle
            /// continues.
            /// </summary>
            private void ShowSupportDialog(OnFinishDelegate onFinish = null)
            {
                ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate onSingleTapButtonPositive = delegate
                {
                    // MEMO: ガイド用なので、子供ロックを掛ける
                    UI.ChildLock(delegate
                    {
                        Application.OpenURL(this.GetSupportURL());
                    });

                    this.UpdateLastShownTimestamp();
                    if (onFinish != null)
                    {
                        onFinish();
                    }
                    return true;
                };
                // Wrapped as a nullable that always holds a value, so ShowDialog uses this colour
                // instead of its black default.
                Color? backgroundColor = this.backgroundColor;

                // An empty negative label and a null negative handler leave only the positive and
                // close buttons. The message is left-aligned with a 60 by 30 margin.
                UI.ShowDialog(
                    I18N.GetString("Dialog.Support.Message"),
                    I18N.GetString("Dialog.Support.Title"),
                    I18N.GetString("Dialog.Support.ButtonPositive"),
                    string.Empty,
                    onSingleTapButtonPositive,
                    null,
                    delegate
                    {
                        this.UpdateLastShownTimestamp();
                        if (onFinish != null)
                        {
                            onFinish();
                        }
                        return true;
                    },
                    backgroundColor,
                    backgroundAlpha,
                    fontSizeMessage: 60,
                    fontSizeTitle: 75,
                    fontSizeButton: 60,
                    marginMessage: new Vector2(60, 30),
                    textAnchorMessage: TextAnchor.MiddleLeft,
                    showButtonClose: true
                );
            }
            #endregion
        }
    }
}
