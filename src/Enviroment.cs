/*
 * Builds an endless column of rings that stack downward and keeps adding rings as old ones are
 * removed. Start builds 20 rings, and LateUpdate adds 5 more whenever controllerWing has 10 or
 * fewer children. Each ring gets 12 wings with two gaps, then may get a moving hazard or a wall, a
 * reverse piece and deadly-coloured wings. The batch counter nGen makes rings harder from one
 * batch to the next. All colours are read from the KeyPre component on a parent when each object
 * is created, so later changes to those colours reach only rings built afterwards.
 */
using UnityEngine;

public class Enviroment : MonoBehaviour
{
	public GameObject cylinePrefab;
	public GameObject wingPrefab;
	public GameObject mainCam;
	public GameObject ballJump;
	public GameObject controllerWing;
	public GameObject breakPreafab;
	public GameObject[] effectPrefab;
	/// <summary>
	/// Counts wings made deadly in the current ring; it is reset at the start of each ring so
	/// EnableBreak can cap it.
	/// </summary>
	private int numOfBreak = 0;
	private float nextRingY = 0;
	/// <summary>
	/// Batch counter, starting at 1 for the batch built in Start. Walls and moving hazards start at
	/// batch 2; reverse pieces, the alpha colour and an unlimited number of deadly wings start at
	/// batch 3.
	/// </summary>
	private int nGen = 0;
	public Material AlphaMode;
	void Start ()
	{
		GenarateCylinder (20);
	}

	void GenarateCylinder (int litmit)
	{
		nGen++;
		// These three rolls happen once per batch, so every ring in a batch gets the same kind of
		// obstacle: rWall 0 gives moving hazards and 1 gives walls, and rReve == 1 (a 1 in 5
		// chance) turns on reverse pieces.
		int rWall = Random.Range (0, 2);
		int rReve = Random.Range (0, 5);
		int indexRreve = Random.Range (0, 11);

		for (int i = 0; i < litmit; i++) {
			numOfBreak = 0;
			// Rings are stacked downward from the running offset nextRingY, which persists across
			// calls so each batch continues below the last; each ring drops nextRingY by 2.4 units.
			GameObject cylider = Instantiate (cylinePrefab, Vector3.zero, Quaternion.identity);
			cylider.transform.parent = transform.GetChild (0).transform;
			cylider.transform.GetChild (6).GetComponent<MeshRenderer> ().material.color = GetComponentInParent<KeyPre> ().defautCylendercolor;
			cylider.transform.localPosition = new Vector3 (0f, nextRingY, 0f);
			cylider.transform.localRotation = Quaternion.identity;

			EnableReverse (cylider, rReve, i, indexRreve);
			nextRingY -= 2.4f;
			int wingRotate = 0;
			int rWingBreak = Random.Range (0, 11);
			int rWingBreak2 = Random.Range (0, 11);
			// The first two rings of the first batch get fixed gaps at wings 0–1 and 8–9 instead
			// of random ones.
			if (nGen == 1 && i < 2) {
				rWingBreak = 0;
				rWingBreak2 = 8;
			}
			for (int j = 0; j < 12; j++) {
				GameObject wing = Instantiate (wingPrefab, Vector3.zero, Quaternion.identity);
				wing.GetComponent<WingController> ().index = j;
				wing.transform.parent = cylider.transform.GetChild (2).transform;
				wing.transform.localPosition = Vector3.zero;

				wing.transform.GetChild (0).GetComponent<MeshRenderer> ().material.color = GetComponentInParent<KeyPre> ().defaultBoxColor;
				wing.transform.localRotation = Quaternion.Euler (0f, wingRotate, 0f);
				// 12 wings spaced 30 degrees apart fill the full 360.
				wingRotate += 30;
				// Each roll opens a two-wing gap starting at that index. For example, 3 and 4 give
				// one gap over 3–5, and equal rolls give a single two-wing gap. A roll of 10 hides
				// wings 10 and 11, which is why the roll stops at 10.
				if (j == rWingBreak || j == rWingBreak + 1 || j == rWingBreak2 || j == rWingBreak2 + 1) {
					wing.transform.GetChild (0).gameObject.SetActive (false);
					wing.transform.GetChild (1).gameObject.SetActive (false);
				}
			}


			GenWallOrMoving (cylider, i, rWall);
			EnableBreak (cylider, i);
		}
	}

	void EnableReverse (GameObject cylinder, int rReve, int i, int indexRreve)
	{
		// Reverse pieces never appear in the first two batches.
		if (nGen < 3) {
			return;
		}
		if (rReve == 1) {
			cylinder.transform.GetChild (4).gameObject.SetActive (true);
			cylinder.transform.GetChild (4).transform.Rotate (new Vector3 (0f, Random.Range (0, 360), 0f));
		}
	}

	void GenWallOrMoving (GameObject cylinder, int i, int rWall)
	{
		if (nGen > 1) {
			if (rWall == 0) {
				GenMovingObject (cylinder);
			} else {
				EnableWall (cylinder, i);
			}
		}
	}

	void GenMovingObject (GameObject cylinder)
	{
		// Scans the wings for the first run of at least two visible ones; a lone visible wing
		// between gaps resets the scan. For example, with 0–1 hidden and 2–7 visible, the hidden
		// wing 8 ends the scan with start 2 and end 7.
		GameObject wingController = cylinder.transform.GetChild (2).gameObject;
		int WingStart = -1;
		int WingEnd = -1;
		for (int i = 0; i < wingController.transform.childCount; i++) {
			if (wingController.transform.GetChild (i).transform.GetChild (0).gameObject.activeSelf) {
				if (WingStart == -1) {
					WingStart = i;
				}
				WingEnd = i;
			} else {
				if (WingStart != -1) {
					if (WingEnd - WingStart > 0) {
						break;
					} else {
						WingStart = -1;
						WingEnd = -1;
					}
				}
			}
		}
		// If no visible wing was found, no hazard is placed on this ring.
		if (WingStart == -1) {
			return;
		}
		GameObject wingBreak = Instantiate (breakPreafab, Vector3.zero, Quaternion.identity);
		wingBreak.transform.GetChild (0).GetComponent<MeshRenderer> ().material.color = GetComponentInParent<KeyPre> ().defaultDeathColor;
		wingBreak.transform.parent = cylinder.transform.GetChild (3).transform;

		wingBreak.transform.localPosition = Vector3.zero;
		WingStart = 0;
		WingEnd = 2;
		wingBreak.transform.Rotate (new Vector3 (0f, 30 * WingStart, 0f));
		// The bounds are wing slots times 30 degrees, which matches the wing spacing; the bounds,
		// direction and a speed between 20 and 70 are handed to WingBreakMoving.
		wingBreak.GetComponent<WingBreakMoving> ().minRadius = 30 * WingStart;
		wingBreak.GetComponent<WingBreakMoving> ().maxRadius = 30 * WingEnd;
		wingBreak.GetComponent<WingBreakMoving> ().direct = 1;
		wingBreak.GetComponent<WingBreakMoving> ().isMoving = true;
		wingBreak.GetComponent<WingBreakMoving> ().speed = Random.Range (20f, 70f);
	}

	void EnableBreak (GameObject cylinder, int index)
	{
		GameObject wingController = cylinder.transform.GetChild (2).gameObject;
		for (int i = 0; i < wingController.transform.childCount; i++) {
			// In the first two batches, no ring gets more than two deadly wings. The check comes
			// before each roll, so the count stops at exactly 2.
			if (nGen < 3 && numOfBreak == 2) {
				return;
			}
			// The first four rings of the first batch get no deadly wings at all.
			if (nGen == 1 && index < 4) {
				continue;
			}
			int rd = Random.Range (0, 2);
			// Each visible wing has a 1 in 2 chance of becoming deadly; wings hidden to form gaps
			// are never chosen.
			if (rd == 0 && wingController.transform.GetChild (i).transform.GetChild (0).gameObject.activeSelf == true) {
				wingController.transform.GetChild (i).transform.GetChild (0).GetComponent<MeshRenderer> ().material.color = GetComponentInParent<KeyPre> ().defaultDeathColor;

				int useSpecicalWingColor = Random.Range (0, 5);

				// From batch 3, one in five deadly wings is flagged isChangeColor and painted the
				// alpha box colour instead.
				if (useSpecicalWingColor == 2 && nGen > 2) {
					wingController.transform.GetChild (i).GetComponent<WingController> ().isChangeColor = true;
					wingController.transform.GetChild (i).transform.GetChild (0).GetComponent<MeshRenderer> ().material.color = GetComponentInParent<KeyPre> ().defaultBoxAlphaColor;
				}
				numOfBreak++;

			}
		}
	}

	void LateUpdate ()
	{
		GenarateNext ();
	}

	void EnableWall (GameObject cylinder, int index)
	{
		// Even in a batch that chose walls, each ring shows its wall only half the time.
		int rWall = Random.Range (0, 2);
		if (rWall == 1) {
			return;
		}
		cylinder.transform.GetChild (1).gameObject.SetActive (true);
		cylinder.transform.GetChild (1).transform.GetChild (0).GetComponent<MeshRenderer> ().material.color = GetComponentInParent<KeyPre> ().defaultDeathColor;
		cylinder.transform.GetChild (1).transform.GetChild (1).GetComponent<MeshRenderer> ().material.color = GetComponentInParent<KeyPre> ().defaultDeathColor;
		if (nGen > 1) {
			cylinder.transform.GetChild (1).gameObject.GetComponent<WallMoving> ().isMove = true;
			cylinder.transform.GetChild (1).gameObject.GetComponent<WallMoving> ().ballJump = ballJump.GetComponent<BallJumping> ();

			// This roll decides only the sign of rotateSpeed, which is between 0 and 1.2 or
			// between -1.2 and 0.
			int speedMove = Random.Range (0, 2);
			if (speedMove == 0) {
				cylinder.transform.GetChild (1).gameObject.GetComponent<WallMoving> ().rotateSpeed = Random.Range (0f, 1.2f);
			} else {
				cylinder.transform.GetChild (1).gameObject.GetComponent<WallMoving> ().rotateSpeed = Random.Range (-1.2f, 0f);
			}

			int moveCase = Random.Range (0, 2);
			cylinder.transform.GetChild (1).gameObject.GetComponent<WallMoving> ().moveCase = moveCase;
			if (moveCase == 0) {
				// For moveCase 0, one of four start angles is picked from WallMoving.rot, so that
				// array needs at least four entries.
				int rRot = Random.Range (0, 4);
				cylinder.transform.GetChild (1).gameObject.GetComponent<WallMoving> ().rdRot = rRot;
				cylinder.transform.GetChild (1).localRotation = Quaternion.Euler (0f, cylinder.transform.GetChild (1).gameObject.GetComponent<WallMoving> ().rot [rRot], 0f);
			}
			cylinder.transform.GetChild (1).gameObject.GetComponent<WallMoving> ().speed = Random.Range (1f, 5f);
		}
		// Turns the whole ring, wings included, by a random angle so that the wall does not always
		// sit at the same place.
		float radius = Random.Range (0f, 360f);
		cylinder.transform.Rotate (new Vector3 (0f, radius, 0f));
	}

	void GenarateNext ()
	{


		// Checked every frame after Update; each time the count is 10 or fewer, five more rings
		// are added below the last one.
		if (controllerWing.transform.childCount <= 10) {
			GenarateCylinder (5);
		} 
	}


	public void DestroyY ()
	{
		Resources.UnloadUnusedAssets ();
		// Destroy takes effect only at the end of the frame, so the loop below still counts the
		// destroyed ring and resets its rotation along with the rest.
		DestroyObject (controllerWing.transform.GetChild (0).gameObject);
		for (int i = 0; i < controllerWing.transform.childCount; i++) {
			GameObject objChild = controllerWing.transform.GetChild (i).gameObject;
			objChild.transform.localRotation = Quaternion.identity;
		}
	}

	public void CreateEffect (Vector3 pos, GameObject parent, float radius)
	{
		// Random.Range with integers excludes the upper bound, so any prefab index can be chosen;
		// an empty array makes the indexing throw.
		int rdIndex = Random.Range (0, effectPrefab.Length);
		GameObject obj = Instantiate (effectPrefab [rdIndex], pos, Quaternion.identity);

		obj.transform.GetChild (0).localRotation = Quaternion.Euler (90f, Random.Range (0f, 360f), 0f);
		obj.transform.localRotation = Quaternion.Euler (0, -radius, 0);
		// Because worldPositionStays is false, pos and the rotation set above are treated as local
		// to the parent rather than as world values.
		obj.transform.SetParent (parent.transform, false);
	}
}
