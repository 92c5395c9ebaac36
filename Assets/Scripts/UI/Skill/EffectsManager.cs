/*
 * Logs the pet model's name and plays the close-up clip from Resources through MusicController.
 */
using UnityEngine;

/// <summary>
/// 大招特写的特效：和特写在同一个对象上，宠物模型进场时开始播放特写的音乐，特写结束时由特写停掉
/// </summary>
public class EffectsManager : MonoBehaviour
{
	private string _soundPath = "Sound/closeup";

	public void playEffects(GameObject petModel)
	{
		Debug.Log("close-up effects of " + petModel.name);
		MusicController.Instance.Play(Resources.Load(_soundPath, typeof(AudioClip)) as AudioClip);
	}
}
