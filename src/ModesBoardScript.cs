/*
 * Localizes the modes title at startup for Spanish, Portuguese and Chinese system languages, each
 * at font size 100; other languages keep the text set in the scene.
 */
using UnityEngine;

public class ModesBoardScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if (Application.systemLanguage == SystemLanguage.Spanish) { 
			GetComponent<TextMesh>().text = "MODOS";
			GetComponent<TextMesh>().fontSize = 100;

		} else if (Application.systemLanguage == SystemLanguage.Portuguese) { 
			GetComponent<TextMesh>().text = "MODOS";
			GetComponent<TextMesh>().fontSize = 100;

		} else if (Application.systemLanguage == SystemLanguage.Chinese) {
			GetComponent<TextMesh>().text = "游戏选择";
			GetComponent<TextMesh>().fontSize = 100;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
