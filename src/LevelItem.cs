/*
 * Gate index, level index and scene type, read by LevelSelectPanel.LevelSelect.
 */
using UnityEngine;

public class LevelItem : MonoBehaviour {
	
	public int gateIndex;
	public int levelIndex;
	public LevelSceneType sceneType = LevelSceneType.LevelScene_SenLin;

}
