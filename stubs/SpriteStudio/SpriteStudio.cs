// Stand-in for the SpriteStudio 5 Unity player (Library_SpriteStudio, Script_SpriteStudio_*): carries the
// animation data (animation list, frame ranges, parts' user data and colour-blend key frames) and plays it:
// frame numbers advance on simulated time, FunctionPlayEnd is called when a counted play ends. Draws nothing.
using System;
using UnityEngine;

public static class Library_SpriteStudio {
	// Called when a counted play ends; returning false destroys the animation's GameObject.
	public delegate bool FunctionCallBackPlayEnd(GameObject objectControl);

	public enum KindColorBound { NON = 0, OVERALL, VERTEX }
	public enum KindColorOperation { NON = 0, MIX, ADD, SUB, MUL }

	public class AnimationInformationPlay {
		public string Name = "";
		public int FrameStart;
		public int FrameEnd;
		public int FramePerSecond = 30;
	}

	public class AnimationDataPlain {
		public KeyFrame.ValueColor[] AnimationDataColorBlend = new KeyFrame.ValueColor[0];
	}

	public class AnimationData {
		public KeyFrame.ValueUser.Data[] ArrayDataBodyUser = new KeyFrame.ValueUser.Data[0];
		public AnimationDataPlain DataPlain = new AnimationDataPlain();
	}

	public static class KeyFrame {
		// Colour blend of one frame: four corners and the centre.
		public class ValueColor {
			public KindColorBound Bound = KindColorBound.NON;
			public KindColorOperation Operation = KindColorOperation.NON;
			public Color[] VertexColor = new Color[5];
			public float[] RatePixelAlpha = new float[5];
		}

		public static class ValueUser {
			public class Data {
				[Flags]
				public enum FlagData { CLEAR = 0, NUMBER = 1, RECTANGLE = 2, COORDINATE = 4, TEXT = 8 }

				public FlagData Flag;
				public int NumberInt;
				public Rect Rectangle;
				public Vector2 Coordinate;
				public string Text = "";

				public bool IsNumber { get { return (Flag & FlagData.NUMBER) != 0; } }
				public bool IsRectangle { get { return (Flag & FlagData.RECTANGLE) != 0; } }
				public bool IsCoordinate { get { return (Flag & FlagData.COORDINATE) != 0; } }
				public bool IsText { get { return (Flag & FlagData.TEXT) != 0; } }
			}
		}
	}
}

public class Script_SpriteStudio_DataAnimation {
	public Library_SpriteStudio.AnimationInformationPlay[] ListInformationAnimation = new Library_SpriteStudio.AnimationInformationPlay[0];
}

public class Script_SpriteStudio_PartsRoot : MonoBehaviour {
	public enum PlayStyle { NO_CHANGE = -1, NORMAL = 0 }

	[Flags]
	public enum BitStatus { CLEAR = 0, PLAYING = 1, PAUSING = 2 }

	public Script_SpriteStudio_DataAnimation SpriteStudioDataReferenced = new Script_SpriteStudio_DataAnimation();
	public Material[] TableMaterial = new Material[0];
	public BitStatus Status;
	public Library_SpriteStudio.FunctionCallBackPlayEnd FunctionPlayEnd;
	public int FrameNoStart;
	public int FrameNoEnd;
	public int FrameNoNow;
	// Plays left, this one included; 0 while looping for ever and once a counted play has ended.
	public int PlayTimes;

	int indexAnimation = -1;
	bool loopForever;
	float rateSpeed = 1f, timeElapsed;

	public int AnimationGetIndexNo(string name) {
		return Array.FindIndex(SpriteStudioDataReferenced.ListInformationAnimation, a => a.Name == name);
	}

	// timesPlay: 0 loops for ever, -1 keeps the last count; frameInitial: offset from the first frame (-1: 0);
	// rateSpeed: NaN keeps the last speed, negative plays backwards; labels other than "" are not supported,
	// the offsets narrow the range from the animation's first and last frames.
	public bool AnimationPlay(int indexAnimation = -1, int timesPlay = -1, int frameInitial = -1, float rateSpeed = float.NaN,
			PlayStyle kindStylePlay = PlayStyle.NO_CHANGE, string labelStart = "", int frameOffsetStart = int.MinValue,
			string labelEnd = "", int frameOffsetEnd = int.MaxValue) {
		var list = SpriteStudioDataReferenced.ListInformationAnimation;
		if (indexAnimation < 0) indexAnimation = this.indexAnimation;
		if (indexAnimation < 0 || indexAnimation >= list.Length) return false;
		var info = list[indexAnimation];
		this.indexAnimation = indexAnimation;
		FrameNoStart = (int)Math.Clamp((long)info.FrameStart + Math.Max(frameOffsetStart, 0), info.FrameStart, info.FrameEnd);
		FrameNoEnd = (int)Math.Clamp((long)info.FrameEnd + Math.Min(frameOffsetEnd, 0), FrameNoStart, info.FrameEnd);
		if (timesPlay >= 0) {
			loopForever = timesPlay == 0;
			PlayTimes = timesPlay;
		} else if (!loopForever && PlayTimes == 0) {
			PlayTimes = 1;
		}
		if (!float.IsNaN(rateSpeed)) this.rateSpeed = rateSpeed;
		timeElapsed = Math.Max(frameInitial, 0) / (float)Math.Max(info.FramePerSecond, 1);
		FrameNoNow = this.rateSpeed < 0f ? FrameNoEnd : FrameNoStart;
		Status = (Status | BitStatus.PLAYING) & ~BitStatus.PAUSING;
		Advance(0f);
		return true;
	}

	public void AnimationStop() {
		Status &= ~BitStatus.PLAYING;
	}

	public void AnimationPause(bool flagSwitch) {
		Status = flagSwitch ? Status | BitStatus.PAUSING : Status & ~BitStatus.PAUSING;
	}

	public bool AnimationCheckPlay() {
		return (Status & BitStatus.PLAYING) != 0;
	}

	void Update() {
		if ((Status & (BitStatus.PLAYING | BitStatus.PAUSING)) == BitStatus.PLAYING && indexAnimation >= 0)
			Advance(Time.deltaTime * Math.Abs(rateSpeed));
	}

	void Advance(float seconds) {
		float fps = Math.Max(SpriteStudioDataReferenced.ListInformationAnimation[indexAnimation].FramePerSecond, 1);
		int length = FrameNoEnd - FrameNoStart + 1;
		timeElapsed += seconds;
		int frames = (int)(timeElapsed * fps);
		while (frames >= length) {
			if (!loopForever && --PlayTimes <= 0) {
				PlayTimes = 0;
				FrameNoNow = rateSpeed < 0f ? FrameNoStart : FrameNoEnd;
				Status &= ~BitStatus.PLAYING;
				if (FunctionPlayEnd != null && !FunctionPlayEnd(gameObject)) Destroy(gameObject);
				return;
			}
			frames -= length;
			timeElapsed -= length / fps;
		}
		FrameNoNow = rateSpeed < 0f ? FrameNoEnd - frames : FrameNoStart + frames;
	}
}

// Renderer stand-in: takes the parts roots to draw and draws nothing.
public class Script_SpriteStudio_DrawManagerView : MonoBehaviour {
	public void DrawEntryObject(Script_SpriteStudio_PartsRoot partsRoot) {
	}
}

public class Script_SpriteStudio_Triangle2 : MonoBehaviour {
	public Library_SpriteStudio.AnimationData SpriteStudioData;
}

public class Script_SpriteStudio_Triangle4 : MonoBehaviour {
	public Library_SpriteStudio.AnimationData SpriteStudioData;
}

public class Script_SpriteStudio_LinkPrefab : MonoBehaviour {
	public UnityEngine.Object LinkPrefab;
}
