/*
 * Holds themes as parallel colour arrays, where one index picks one matching entry from every
 * array. setDefautColor rolls a random index up to ballColor.Length and copies those entries into
 * the default fields, which Enviroment reads when it builds rings. The same call paints the
 * background, the ball, its trail, the effect prefabs and three text labels. Every array must have
 * at least as many entries as ballColor, or the indexing throws.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class KeyPre : MonoBehaviour
{

	public Color[] bgColor;
	public Color[] boxColor;
	public Color[] boxAlphaColor;
	public Color[] deathColor;
	public Color[] ballColor;
	public Color[] balleffect;
	public Color[] cylenderColor;
	public Color[] textColor;
	public Color[] outlineTextColor;
	public Color[] ColorTextAni;

	public Color[] ColorTextComboo;
	[HideInInspector]
	public string highScore = "highscore";
	[HideInInspector]
	public Color defaultTextComboo;
	[HideInInspector]
	public Color defaultScoreTextAni;
	[HideInInspector]
	public Color defaltTextColor;
	[HideInInspector]
	public Color defaultOutLineTextColor;
	[HideInInspector]
	public Color defaultBoxColor;
	[HideInInspector]
	public Color defaultBoxAlphaColor;
	[HideInInspector]
	public Color defaultDeathColor;
	[HideInInspector]
	public Color defautBallColor;
	[HideInInspector]
	public Color defaultBalleffect;

	public Color defautCombooColor;
	[HideInInspector]
	public Color defautCylendercolor;
	public string rate_id_android;
	public string rate_id_ios;
	public string[] textComboo;
	public int rdColor;

	public void setDefautColor(GameObject bg, GameObject ballJump, GameObject score, GameObject highScore, GameObject best){
		// The integer Random.Range excludes its upper bound, so rdColor always falls between 0 and
		// ballColor.Length − 1.
		rdColor = UnityEngine.Random.Range (0, ballColor.Length);
		bg.GetComponent<Image> ().color = bgColor [rdColor];
		defaultBoxAlphaColor = boxAlphaColor [rdColor];
		defaultTextComboo = ColorTextComboo[rdColor];
		defaultScoreTextAni = ColorTextAni [rdColor];
		defaltTextColor = textColor [rdColor];
		defaultOutLineTextColor = outlineTextColor [rdColor];
		defaultBoxColor = boxColor [rdColor];
		defaultDeathColor = deathColor [rdColor];
		defautBallColor = ballColor [rdColor];
		defaultBalleffect = balleffect [rdColor];
		ballJump.transform.GetChild (3).GetComponent<MeshRenderer> ().material.color = defautBallColor;
		ballJump.transform.GetChild (0).GetComponent<TrailRenderer> ().material.color = defaultBalleffect;
		defautCylendercolor = cylenderColor [rdColor];
		int length = GetComponentInChildren<Enviroment> ().effectPrefab.Length;

		for(int i = 0; i < length ; i++){
			// The colour is set on the prefabs themselves, so effects that CreateEffect creates
			// afterwards start with the ball colour.
			GetComponentInChildren<Enviroment> ().effectPrefab[i].transform.GetChild (0).GetComponent<SpriteRenderer> ().color = defautBallColor;
		}


		score.GetComponent<Text>().color = defaltTextColor;
		score.GetComponent<Outline>().effectColor = defaultOutLineTextColor;

		// Here highScore is the GameObject parameter, which hides the string field of the same
		// name inside this method.
		highScore.GetComponent<Text>().color = defaltTextColor;
		highScore.GetComponent<Outline>().effectColor = defaultOutLineTextColor;

		best.GetComponent<Text>().color = defaltTextColor;
		best.GetComponent<Outline>().effectColor = defaultOutLineTextColor;
	}


}
