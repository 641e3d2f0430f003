/*
 * Runs a gunner camera with three cannons. Each frame it applies the zoom and sensitivity sliders,
 * turns the view from touch drags, aims the guns at what the forward ray hits, and shakes the
 * grandparent transform. Fire spawns a shell for the selected weapon and starts a coroutine that
 * keeps that weapon's ready flag false through its cooldown, overheat or reload. ChangeWeapon
 * cycles through the weapons and skips any whose PlayerPrefs unlock key is absent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainVision : MonoBehaviour {

	public Vector2 ClickPos;
	public Vector2 DeltaPos;

	public float sensivity;
	/// <summary>
	/// This holds the Inspector base value, because Update overwrites sensivity from it every
	/// frame.
	/// </summary>
	float sensStart;
	public Transform mm20, mm40, mm105;
	public GameObject[]Cannons;
	public Transform[] GunPoints;
	public int Weapon;
	bool Fire20Ready, Fire40Ready, Fire105Ready;
	public float Heat20;
	/// <summary>
	/// Each 20 mm shot adds HeatInc, which is 3 minus the Cooler20 upgrade level, to Heat20.
	/// </summary>
	float HeatMax, HeatInc;
	int Capacity45, WeaponMax;
	bool Shake105;
	public float ShakeAmount;
	public Slider Zoom,Sensiviter;
	public Text SensShow,ZoomShow;

	Text T1, T2;
	Image HeatHud;

	public AudioClip[]WeaponSounds;

	public float HoriVar, VertVar;

	public GUITexture Mover, FireTexture;
	int MyFinger;
	bool TouchedMe;
	RaycastHit hit;

	public Text[]WeaponList;
	/// <summary>
	/// The shake moves the grandparent away from this position, and it snaps back here once
	/// ShakeAmount is zero.
	/// </summary>
	Vector3 parentStartPos;
	void Start () {
		parentStartPos = transform.parent.transform.parent.transform.localPosition;
		T1 = GameObject.Find ("PosTx").GetComponent<Text>();
		T2 = GameObject.Find ("PosTz").GetComponent<Text>();
		HeatHud = GameObject.Find ("Heat").GetComponent<Image>();
		WeaponMax = 2;
		Capacity45 = 4;
		HeatMax = 80;
		HeatInc = 3 - PlayerPrefs.GetInt("Cooler20");
		sensStart = sensivity;
		Fire20Ready = Fire40Ready = Fire105Ready = true;
		GunPoints[0].transform.GetChild(0).gameObject.SetActive(false);
		HoriVar = 90;
		VertVar = 30;
		// Starting at -1 makes the first ChangeWeapon call select weapon 0 and build the HUD for
		// it.
		Weapon = -1;
		ChangeWeapon();
	}
	
	// Update is called once per frame
	void Update () {
		T1.text = transform.position.x.ToString(".00");
		T2.text = transform.position.z.ToString(".00");
		// Heat only cools while it is below HeatMax. At or above HeatMax it stays put until
		// W20mmCount resets it.
		if (Heat20 < HeatMax)Heat20 = Mathf.MoveTowards(Heat20, 0,Time.deltaTime * 3);
		HeatHud.fillAmount = Heat20 / HeatMax;
		// With Zoom 0.5 and Sensiviter 0.04 this gives sensStart - 2.5 - 12.48. With both sliders
		// at 1 it equals sensStart.
		sensivity = sensStart - (5-Zoom.value * 5) - (13-Sensiviter.value *13);
		SensShow.text = (sensivity/10).ToString(".00");
		// When Zoom is 1 the label reads 5x and the field of view is 20. When Zoom is 0.5 it reads
		// 12.5x and the field of view is 11.5.
		ZoomShow.text = "Zoom " + (20-15 * Zoom.value).ToString(".0") + "x";
		GetComponent<Camera>().fieldOfView = 3+ 17 * Zoom.value;

		if (Input.GetMouseButtonDown(0)){
			ClickPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		}
		if (Input.GetKey ("f")) {
			Fire();
		}
		if (Input.GetKeyDown ("c")) {
			ChangeWeapon();
		}

		// These are soft limits. Yaw outside 0..180 and pitch outside 0..55 is eased back each
		// frame rather than clamped.
		if (HoriVar < 0){
			HoriVar = Mathf.Lerp(HoriVar,0,Time.deltaTime * 5);
		}
		if (HoriVar > 180){
			HoriVar = Mathf.Lerp(HoriVar,180,Time.deltaTime * 5);
		}
		if (VertVar < 0){
			VertVar = Mathf.Lerp(VertVar,0,Time.deltaTime *5);
		}
		if (VertVar > 55){
			VertVar = Mathf.Lerp(VertVar,55,Time.deltaTime *5);
		}

		transform.localEulerAngles = new Vector3(VertVar,0,0);
		transform.parent.transform.localEulerAngles = new Vector3(0, HoriVar, 0);

		// A moving touch inside Mover turns the view by its frame delta times sensivity. A touch
		// over FireTexture fires in any phase.
		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Moved && Mover.HitTest(touch.position)){
				DeltaPos = new Vector2(touch.position.x,touch.position.y) - ClickPos;
				VertVar = VertVar - touch.deltaPosition.y * sensivity * Time.deltaTime;
				HoriVar = HoriVar + touch.deltaPosition.x * sensivity * Time.deltaTime;
				ClickPos = new Vector2(touch.position.x,touch.position.y);
			}
			if (FireTexture.HitTest(touch.position)){
				Fire();
			}
		}

		// If the ray hits nothing within 1000 units, the guns keep their last aim.
		if (Physics.Raycast(transform.position, transform.forward, out hit, 1000)){
			mm20.LookAt(hit.point);
			mm40.LookAt(hit.point);
			mm105.LookAt(hit.point);
		}
		if (Shake105)ShakeAmount = Mathf.MoveTowards (ShakeAmount,0.5f, Time.deltaTime * 5);
		else ShakeAmount = Mathf.MoveTowards (ShakeAmount,0, Time.deltaTime * 5);

		// Each random offset is added to the current position, so the offsets build up until the
		// reset.
		if (ShakeAmount > 0){
			transform.parent.transform.parent.transform.localPosition = transform.parent.transform.parent.transform.localPosition + Random.insideUnitSphere * ShakeAmount;
		}else transform.parent.transform.parent.transform.localPosition = parentStartPos;
	}

	public void Fire(){
		// A weapon fires only while its ready flag is set, and only its coroutine sets the flag
		// back.
		if (Weapon == 0&&Fire20Ready){
			Instantiate (Cannons[0],GunPoints[0].transform.position, GunPoints[0].transform.rotation);
			Fire20Ready = false;
			Heat20 += HeatInc;
			mm20.gameObject.GetComponent<AudioSource>().PlayOneShot (WeaponSounds[0]);

			StartCoroutine(W20mmCount());
		}else
		if (Weapon == 1  && Fire40Ready){
			Instantiate (Cannons[1],GunPoints[1].transform.position, GunPoints[1].transform.rotation);
			Fire40Ready = false;
			Capacity45 -=1;
			mm40.gameObject.GetComponent<AudioSource>().PlayOneShot (WeaponSounds[1]);
			StartCoroutine(W40mmCount());
		}else
		if (Weapon == 2 && Fire105Ready){
			Instantiate (Cannons[2],GunPoints[2].transform.position, GunPoints[2].transform.rotation);
			Fire105Ready = false;
			Shake105 = true;
			mm105.gameObject.GetComponent<AudioSource>().PlayOneShot (WeaponSounds[2]);
			StartCoroutine(W105mmCount());
		}
	}

	/// <summary>
	/// The check runs after the shot's heat is added. With HeatInc 3 and no cooling, the 27th shot
	/// reaches 81 and causes an overheat lasting 5 minus Timer20 seconds.
	/// </summary>
	public IEnumerator W20mmCount(){
		if (Heat20 < HeatMax){
			yield return new WaitForSeconds(0.2f);
			Fire20Ready = true;
		}else {
			mm20.gameObject.GetComponent<AudioSource>().PlayOneShot (WeaponSounds[3]);
			WeaponList[0].transform.GetChild(0).GetComponent<Text>().color = Color.red;
			WeaponList[0].transform.GetChild(0).GetComponent<Text>().text = "Overheat";
			yield return new WaitForSeconds(5 - PlayerPrefs.GetInt("Timer20"));
			WeaponList[0].transform.GetChild(0).GetComponent<Text>().color = Color.white;
			WeaponList[0].transform.GetChild(0).GetComponent<Text>().text = "Armed";
			Fire20Ready = true;
			Heat20 = 0;
		}
	}

	/// <summary>
	/// After 1 s the next shot is allowed. When all 4 shells are spent, reloading takes 10 minus
	/// Reload45 seconds.
	/// </summary>
	public IEnumerator W40mmCount(){
		Shake105 = true;
		yield return new WaitForSeconds(0.1f);
		Shake105 = false;
		if (Capacity45 > 0){
			WeaponList[1].transform.GetChild(0).GetComponent<Text>().color = Color.white;
			WeaponList[1].transform.GetChild(0).GetComponent<Text>().text = "x" + Capacity45;
			yield return new WaitForSeconds(1);
			Fire40Ready = true;
		}else {
			mm40.gameObject.GetComponent<AudioSource>().PlayOneShot (WeaponSounds[4]);
			WeaponList[1].transform.GetChild(0).GetComponent<Text>().color = Color.red;
			WeaponList[1].transform.GetChild(0).GetComponent<Text>().text = "Reloading";
			yield return new WaitForSeconds(10 - PlayerPrefs.GetInt("Reload45"));
			Fire40Ready = true;
			Capacity45 = 4;
			WeaponList[1].transform.GetChild(0).GetComponent<Text>().color = Color.white;
			WeaponList[1].transform.GetChild(0).GetComponent<Text>().text = "x" + Capacity45;
		}
	}

	public IEnumerator W105mmCount(){
		mm105.gameObject.GetComponent<AudioSource>().PlayOneShot (WeaponSounds[5]);
		WeaponList[2].transform.GetChild(0).GetComponent<Text>().color = Color.red;
		WeaponList[2].transform.GetChild(0).GetComponent<Text>().text = "Reloading";
		yield return new WaitForSeconds(0.25f);
		Shake105 = false;
		yield return new WaitForSeconds(15 - PlayerPrefs.GetInt("Reload105"));
		WeaponList[2].transform.GetChild(0).GetComponent<Text>().color = Color.white;
		WeaponList[2].transform.GetChild(0).GetComponent<Text>().text = "Ready";
		Fire105Ready = true;
	}

	/// <summary>
	/// From 0 the selection goes to 1 if Cannon45 exists, else to 2 if Cannon105 exists, else back
	/// to 0. From 1 it goes to 2 only if Cannon105 exists. The zoom presets are applied only when
	/// Zoom differs from them.
	/// </summary>
	public void ChangeWeapon(){
		Weapon +=1;
		if (Weapon == 1){
			if (!PlayerPrefs.HasKey("Cannon45")){
				if (!PlayerPrefs.HasKey("Cannon105")){
					Weapon = 0;
					if (Zoom.value != 0.5f){
						Zoom.value = 0.5f;
						Sensiviter.value = 0.04f;
					}
				}else {
					Weapon = 2;
					if (Zoom.value != 1){
						Zoom.value = 1;
						Sensiviter.value = 0.5f;
					}
				}
			}else {
				Weapon = 1;
				if (Zoom.value != 1){
					Zoom.value = 1;
					Sensiviter.value = 0.5f;
				}
			}
			}else if (Weapon == 2){
			if (!PlayerPrefs.HasKey("Cannon105")){
				Weapon = 0;
				if (Zoom.value != 0.5f){
					Zoom.value = 0.5f;
					Sensiviter.value = 0.04f;
				}
			}else {
				Weapon = 2;
				if (Zoom.value != 1){
					Zoom.value = 1;
					Sensiviter.value = 0.5f;
				}
			}
		}
		if (Weapon > 2){
			Weapon = 0;
			if (Zoom.value != 0.5f){
				Zoom.value = 0.5f;
				Sensiviter.value = 0.04f;
			}
		}
		// This loop covers entries 0 to WeaponMax inclusive. Locked cannons end up fully
		// transparent whatever is selected.
		for (int I = 0; I <= WeaponMax;I++){
			if (I == Weapon){
				WeaponList[I].color = new Color (255,255,255,1);
				GameObject.Find("GameHudList").transform.GetChild(I).gameObject.SetActive(true);
				WeaponList[I].transform.GetChild(0).gameObject.GetComponent<Text>().color = new Color (255,255,255,1);
			}else {
				WeaponList[I].color = new Color (255,255,255,0.5f);
				GameObject.Find("GameHudList").transform.GetChild(I).gameObject.SetActive(false);
			}

			if (I == 1 && !PlayerPrefs.HasKey("Cannon45")){
				WeaponList[I].color = new Color (255,255,255,0);
				WeaponList[I].transform.GetChild(0).gameObject.GetComponent<Text>().color = new Color (255,255,255,0);
			}
			if (I == 2 && !PlayerPrefs.HasKey("Cannon105")){
				WeaponList[I].color = new Color (255,255,255,0);
				WeaponList[I].transform.GetChild(0).gameObject.GetComponent<Text>().color = new Color (255,255,255,0);
			}
		}
	}
}
