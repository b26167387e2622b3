/*
 * Gives the renderer a random material from itsMaterials at start, taking value × count × 100
 * modulo count to get an index below count; an empty array changes nothing.
 */
using UnityEngine;

[System.Serializable]
public class RandomDresser : MonoBehaviour {
	public Material[] itsMaterials;

	public virtual void Start() {
		//マテリアルを集計
		int count;
		count = itsMaterials.Length;
		//要素ありのとき
		if (0 < count) {
			//ランダムに設定
			GetComponent<Renderer>().material = itsMaterials[Mathf.FloorToInt(Mathf.Repeat(Random.value * count * 100, count))];
		}
	}
}
