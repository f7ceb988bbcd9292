// Stand-in for MediaPlayerCtrl (Easy Movie Texture video player; device: no decoder, no picture): Load makes the
// movie ready on the next frame (OnReady), Play shows the first frame on the next frame (OnVideoFirstFrameReady)
// and the movie ends (OnEnd) after `duration` simulated seconds of playing.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour {
	public delegate void VideoReady();
	public delegate void VideoEnd();
	public delegate void VideoFirstFrameReady();

	// Stand-in only: simulated length of every movie, in seconds.
	public static float duration = 3f;

	public GameObject[] m_TargetMaterial;
	public bool m_bAutoPlay = true;
	public VideoReady OnReady;
	public VideoEnd OnEnd;
	public VideoFirstFrameReady OnVideoFirstFrameReady;

	enum State { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED }
	State state = State.NOT_READY;
	bool loading, playWhenReady, firstFrameShown;
	float position;

	public void Load(string strFileName) {
		state = State.NOT_READY;
		loading = true;
		firstFrameShown = false;
		position = 0f;
	}

	public void Play() {
		if (loading || state == State.NOT_READY) {
			playWhenReady = true;
			return;
		}
		if (state == State.END || state == State.STOPPED) position = 0f;
		state = State.PLAYING;
	}

	public void Stop() {
		if (state == State.PLAYING || state == State.PAUSED) state = State.STOPPED;
		playWhenReady = false;
		position = 0f;
	}

	public void Pause() {
		if (state == State.PLAYING) state = State.PAUSED;
		playWhenReady = false;
	}

	// No sound comes out of the stand-in.
	public void SetVolume(float fVolume) {
	}

	void Update() {
		if (loading) {
			loading = false;
			state = State.READY;
			if (OnReady != null) OnReady();
			if (m_bAutoPlay || playWhenReady) Play();
			playWhenReady = false;
			return;
		}
		if (state != State.PLAYING) return;
		if (!firstFrameShown) {
			firstFrameShown = true;
			if (OnVideoFirstFrameReady != null) OnVideoFirstFrameReady();
			return;
		}
		position += Time.deltaTime;
		if (position >= duration) {
			state = State.END;
			if (OnEnd != null) OnEnd();
		}
	}
}
