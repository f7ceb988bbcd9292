/*
 * Builds and drives a review-request dialog. Perform asks CanDisplay whether to show it; if so, it
 * instantiates a Background and a Content, whose children read their sizes and positions from this
 * Container through the static instance set in Awake. Display rules come from I18N values and from
 * per-build state in PreviewLabs.PlayerPrefs, keyed by the app build revision. The three button
 * handlers default to opening the store listing, postponing, or never showing again. Escape runs
 * the postpone handler and hides the container.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UnityEngine.Analytics;
using ZennoVik.Assemblies.Core;
using ZennoVik.Utilities;
using ZennoVik.Settings;
using ZennoVik.Libraries;
using ZennoVik.Tweens;

namespace ZennoVik.UI.Review {
  public class Container : ZennoVik.Assemblies.Core.Container {
    public delegate bool OnButtonClickDelegate();

    public const float MIN_WIDTH_CONTENT = 570.0f;
    public const float MAX_WIDTH_CONTENT = 1060.0f;
    public const float MAX_HEIGHT_CONTENT = 600.0f;
    public const int MAX_CHAR_LENGTH = 30;
    public const int MAX_LINE_NUMBER = 10;
    public const int FONT_SIZE_TITLE = 75;
    public const int FONT_SIZE_MESSAGE = 60;
    public const int FONT_SIZE_BUTTON = 60;
    /// <summary>
    /// Format string that DefaultOnButtonClickWrite fills with the project's Google Play package
    /// name.
    /// </summary>
    public const string URL_FORMAT = "market://details?id={0}";

    /// <summary>
    /// Layout constants that are static and not readonly, so changing them at runtime alters every
    /// later size and position calculation.
    /// </summary>
    public static Vector2 MARGIN_TITLE = new Vector2(60, 30);
    public static Vector2 MARGIN_MESSAGE = new Vector2(0, 30);
    public static Vector2 MARGIN_BUTTON = new Vector2(60, 15);
    public static float MARGIN_BUTTON_NEVER_TOP = 15;
    public static Vector2 PADDING_CONTENT = new Vector2(60, 30);
    public static Vector2 SIZE_BUTTON = new Vector2(800, 120);

    /// <summary>
    /// Set by the latest Awake. Content, ContentTitle and ContentMessage read text and layout
    /// through it, so it must be set before their prepare steps run.
    /// </summary>
    private static Container _instance = null;

    public enum DisplayCycleMode {
      None  = 0,      // 表示しない
      Once  = 1,      // 1度のみ表示
      Count = 2,      // 指定回数分表示
      Time  = 3,      // 指定時間おきに表示
      Force = 4,      // 常に表示
    };

    /// <summary>
    /// Read from I18N on every access, with Count as the default. The int is cast without a range
    /// check, so a value outside the enum matches no case in CanDisplay and yields false.
    /// </summary>
    public DisplayCycleMode displayCycleMode {
      get { return (DisplayCycleMode)I18N.GetInt("reviewDialogDisplayCycleMode", (int)DisplayCycleMode.Count); }
    }

    /// <summary>
    /// Value the Count-mode counter starts from and is reset to by the postpone handler; the
    /// default is 3.
    /// </summary>
    public int displayCycleCount {
      get { return I18N.GetInt("reviewDialogDisplayCycleCount", 3); }
    }

    /// <summary>
    /// Stored in hours and returned in seconds: the default of 1 gives 3600.
    /// </summary>
    public float displayCycleTime {
      get { return I18N.GetFloat("reviewDialogDisplayCycleHour", 1) * 60 * 60; }
    }

    public string textTitle {
      get { return I18N.GetString("Review.Title", "ご協力おねがいいたします"); }
    }

    public string textMessage {
      get { return I18N.GetString("Review.Message", "今後の機能追加・改善の励みに\nさせていただきますので、\nぜひご意見をお聞かせください！"); }
    }

    public static Container instance {
      get { return _instance; }
    }

    public OnButtonClickDelegate onButtonClickWrite;
    public OnButtonClickDelegate onButtonClickLator;
    public OnButtonClickDelegate onButtonClickNever;

    public Content content = null;

    public override void Awake() {
      _instance = this;
    }

    public override void Prepare() {
      // Escape runs whatever handler is in onButtonClickLator when the key is released, so a
      // replaced handler also applies here. It then hides this container.
      Root.currentRoot.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, () => {
        this.onButtonClickLator();
        Root.currentRoot.HideContainer<Container>();
        return true;
      });

      base.Prepare();
      // The defaults are assigned inside a prepare delegate, so a caller that replaces the
      // handlers before this delegate runs has its handlers overwritten.
      this.onPrepareDelegateList.Add(() => {
        this.onButtonClickWrite = this.DefaultOnButtonClickWrite;
        this.onButtonClickLator = this.DefaultOnButtonClickLator;
        this.onButtonClickNever = this.DefaultOnButtonClickNever;
        return true;
      });
    }

    public override IEnumerator Perform() {
      yield return this.StartCoroutine(base.Perform());

      // CanDisplay also updates the stored counters, so each Perform advances the display state
      // exactly once.
      if (this.CanDisplay()) {
        this.sequence.Init("_blank", false, -1).
          Add(delegate() {
            this.Instantiate<Background>();

            this.content = this.Instantiate<Content>();
          }).
          Run();
      } else {
        // When the dialog is not shown, the state changed by CanDisplay is still flushed to
        // storage before the container hides.
        PreviewLabs.PlayerPrefs.Flush();
        Root.currentRoot.HideContainer<Container>();
      }
    }

    /// <summary>
    /// The width comes only from the message plus its margins and padding. The height stacks the
    /// title, message, three buttons and their margins. Example: a message box of 900 x 180 gives
    /// width 900 + 0 + 120 = 1020 and height 60 + 75 + 180 + 60 + 360 + 90 + 60 + 15 = 900.
    /// </summary>
    public Vector2 CalculateSizeContent() {
      Vector2 sizeContentMessage = this.CalculateSizeContentMessage();
      float width  = 0;
      float height = 0;

      width  += sizeContentMessage.x;
      width  += MARGIN_MESSAGE.x * 2;
      width  += PADDING_CONTENT.x * 2;

      height += MARGIN_TITLE.y * 2;
      height += FONT_SIZE_TITLE;
      height += sizeContentMessage.y;
      height += MARGIN_MESSAGE.y * 2;
      height += SIZE_BUTTON.y * 3;
      height += MARGIN_BUTTON.y * 2 * 3;
      height += PADDING_CONTENT.y * 2;
      height += MARGIN_BUTTON_NEVER_TOP;

      return new Vector2(width, height);
    }

    /// <summary>
    /// Estimates the message box by treating each character as FONT_SIZE_MESSAGE wide and each line
    /// as FONT_SIZE_MESSAGE tall. Example: a longest line of 15 characters gives 900; 5 characters
    /// give 300, below the minimum, so 570; 20 characters give 1200, above the maximum, so 1060.
    /// </summary>
    public Vector2 CalculateSizeContentMessage() {
      int textLineCount = 0;
      int textLongestCharLength = 0;

      // The line count is the number of newlines plus one, so an empty message still counts as one
      // line.
      textLineCount = this.textMessage.Length - this.textMessage.Replace("\n", string.Empty).Length + 1;

      foreach(var tempString in this.textMessage.Split('\n')) {
        if(textLongestCharLength < tempString.Length) {
          textLongestCharLength = tempString.Length;
        }
      }

      float resultWidth  = 0;
      float resultHeight = 0;
      float tempMinWidth = Container.MIN_WIDTH_CONTENT  - Container.MARGIN_MESSAGE.x * 2;
      float tempMaxWidth = Container.MAX_WIDTH_CONTENT  - Container.MARGIN_MESSAGE.x * 2;

      if(textLongestCharLength * Container.FONT_SIZE_MESSAGE < tempMinWidth) {
        // 最小サイズより小さければ最小サイズ
        resultWidth = tempMinWidth - Container.MARGIN_MESSAGE.x * 2;
      } else if(textLongestCharLength * Container.FONT_SIZE_MESSAGE > tempMaxWidth) {
        // 最大サイズより大きければ最大サイズ
        resultWidth = tempMaxWidth - Container.MARGIN_MESSAGE.x * 2;
      } else {
        resultWidth = textLongestCharLength * Container.FONT_SIZE_MESSAGE;
      }

      // Lines beyond MAX_LINE_NUMBER are not counted: 3 lines give 180, and 12 lines are capped at
      // 10 and give 600.
      resultHeight = ((Container.MAX_LINE_NUMBER >= textLineCount ? textLineCount : Container.MAX_LINE_NUMBER) * Container.FONT_SIZE_MESSAGE);

      return new Vector2(resultWidth, resultHeight);
    }

    /// <summary>
    /// Positions are relative to the content's centre, with y going up. With a content height of
    /// 900, the title's centre is 450 - 30 - 37.5 - 30 = 352.5.
    /// </summary>
    public Vector3 CalculatePositionContentTitle() {
      float x = 0;
      float y = 0;
      float z = 0;

      Vector2 sizeContent = this.CalculateSizeContent();

      y += sizeContent.y / 2;
      y -= Container.MARGIN_TITLE.y;
      y -= FONT_SIZE_TITLE / 2f;
      y -= Container.PADDING_CONTENT.y;

      return new Vector3(x, y, z);
    }

    /// <summary>
    /// The message's centre sits below the title block. With content height 900 and message height
    /// 180: 450 - 60 - 75 - 30 - 90 = 195.
    /// </summary>
    public Vector3 CalculatePositionContentMessage() {
      float x = 0;
      float y = 0;
      float z = 0;

      Vector2 sizeContent = this.CalculateSizeContent();

      y += sizeContent.y / 2;
      y -= Container.MARGIN_TITLE.y * 2;
      y -= FONT_SIZE_TITLE;
      y -= Container.MARGIN_MESSAGE.y;
      y -= this.CalculateSizeContentMessage().y / 2;

      return new Vector3(x, y, z);
    }

    /// <summary>
    /// Buttons are stacked up from the bottom edge: Never lowest, then Lator, then Write. With
    /// content height 900, Never sits at -450 + 60 + 15 + 30 = -345, Lator at -165 and Write at
    /// -30. A type matching no case gets only the padding offset.
    /// </summary>
    public Vector3 CalculatePositionButton(Button.ButtonType buttonType) {
      float x = 0;
      float y = 0;
      float z = 0;

      Vector2 sizeContent = this.CalculateSizeContent();

      y -= sizeContent.y / 2;
      switch(buttonType) {
        case ZennoVik.UI.Review.Button.ButtonType.Write:
          y += Container.SIZE_BUTTON.y / 2;
          y += Container.SIZE_BUTTON.y * 2;
          y += Container.MARGIN_BUTTON.y * 5;
          y += Container.MARGIN_BUTTON_NEVER_TOP;
          break;
        case ZennoVik.UI.Review.Button.ButtonType.Lator:
          y += Container.MARGIN_BUTTON.y;
          y += Container.SIZE_BUTTON.y / 2;
          y += Container.SIZE_BUTTON.y;
          y += Container.MARGIN_BUTTON.y * 3;
          y += Container.MARGIN_BUTTON_NEVER_TOP;
          break;
        case ZennoVik.UI.Review.Button.ButtonType.Never:
          y += Container.SIZE_BUTTON.y / 2;
          y += Container.MARGIN_BUTTON.y;
          break;
      }
      y += Container.PADDING_CONTENT.y;

      // Buttons are offset on z from the title and message, which stay at z 0.
      z -= 20;

      return new Vector3(x, y, z);
    }

    public bool DefaultOnButtonClickWrite() {
      // Opens the store listing, then sets the never-display flag for this build revision.
      // CanDisplay checks that flag first in every mode except Force.
      ZennoVik.Utilities.Application.OpenURL(URL_FORMAT.Sprintf(SettingAbstract<ZennoVik.Settings.ProjectSetting>.instance.googlePlayPackageName));
      PreviewLabs.PlayerPrefs.SetBool("Review_NeverDisplay_{0}".Sprintf(SettingAbstract<ZennoVik.Settings.BuildSetting>.instance.appBuildRevision), true);
      PreviewLabs.PlayerPrefs.Flush();

      return true;
    }

    public bool DefaultOnButtonClickLator() {
      // Resets the Count-mode counter. With the default of 3, the following Perform calls store 2,
      // 1 and then 0, and the dialog shows on the third.
      PreviewLabs.PlayerPrefs.SetInt("Review_DisplayCycleCount_{0}".Sprintf(SettingAbstract<ZennoVik.Settings.BuildSetting>.instance.appBuildRevision), this.displayCycleCount);
      PreviewLabs.PlayerPrefs.Flush();

      return true;
    }

    /// <summary>
    /// Nothing in this class clears the flag, so the dialog stays suppressed until the build
    /// revision in the key changes.
    /// </summary>
    public bool DefaultOnButtonClickNever() {
      PreviewLabs.PlayerPrefs.SetBool("Review_NeverDisplay_{0}".Sprintf(SettingAbstract<ZennoVik.Settings.BuildSetting>.instance.appBuildRevision), true);
      PreviewLabs.PlayerPrefs.Flush();

      return true;
    }

    /// <summary>
    /// Decides visibility and, as a side effect, updates the stored state for the current mode.
    /// Every key includes appBuildRevision, so a new build starts with no stored state.
    /// </summary>
    private bool CanDisplay() {
      if(this.displayCycleMode != DisplayCycleMode.Force) {
        if(PreviewLabs.PlayerPrefs.GetBool("Review_NeverDisplay_{0}".Sprintf(ZennoVik.Settings.BuildSetting.instance.appBuildRevision), false) == true) {
          return false;
        }
      }

      bool canDisplay = false;
      switch(this.displayCycleMode) {
        case DisplayCycleMode.Once:
          // The flag is written on every call, so only the first call for a build revision returns
          // true.
          canDisplay = !PreviewLabs.PlayerPrefs.GetBool("Review_AlreadyDisplay_{0}".Sprintf(ZennoVik.Settings.BuildSetting.instance.appBuildRevision), false);
          PreviewLabs.PlayerPrefs.SetBool("Review_AlreadyDisplay_{0}".Sprintf(ZennoVik.Settings.BuildSetting.instance.appBuildRevision), true);
          break;
        case DisplayCycleMode.Count:
          // The stored value is decremented on every call, including calls that display. Once it
          // reaches 0 it keeps going below zero, so every later call displays until a button
          // handler resets the counter or suppresses the dialog.
          int displayCount = 
            PreviewLabs.PlayerPrefs.GetInt(
              "Review_DisplayCycleCount_{0}".Sprintf(ZennoVik.Settings.BuildSetting.instance.appBuildRevision),
              this.displayCycleCount
            ) - 1;

          canDisplay = (displayCount <= 0);
          PreviewLabs.PlayerPrefs.SetInt("Review_DisplayCycleCount_{0}".Sprintf(ZennoVik.Settings.BuildSetting.instance.appBuildRevision), displayCount);
          break;
        // The current time is counted in UTC seconds since 1970, so it persists across launches.
        // With no stored timestamp the default is 0, so the first call displays.
        case DisplayCycleMode.Time:
          float currentTime = (float)ZennoVik.Utilities.DateTime.currentTimestamp;
          float lastDisplayTime = PreviewLabs.PlayerPrefs.GetFloat("Review_LastDisplayTimestamp_{0}".Sprintf(ZennoVik.Settings.BuildSetting.instance.appBuildRevision), 0f);

          // With the 1-hour default, the dialog shows when at least 3600 seconds have passed. The
          // timestamp is updated only when it displays.
          canDisplay = ((currentTime - lastDisplayTime) >= this.displayCycleTime);
          if(canDisplay) {
            PreviewLabs.PlayerPrefs.SetFloat("Review_LastDisplayTimestamp_{0}".Sprintf(ZennoVik.Settings.BuildSetting.instance.appBuildRevision), currentTime);
          }
          break;
        // Force also skipped the never-display check above, so it shows every time.
        case DisplayCycleMode.Force:
          canDisplay = true;
          break;
      }

      return canDisplay;
    }
  }
}
