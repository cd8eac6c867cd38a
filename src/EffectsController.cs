/*
 * Spawns animated item objects (silver, gold, experience, energy, bonuses, weapons, tools,
 * consumables and other prefabs under Items/) plus a few particle effects. EmitEffect maps each
 * CollectionEffect value to a fixed mix. It always emits experience first, then either spawns
 * items in the same call or starts a coroutine that releases them 0.1 s apart. Most spawners
 * instantiate a prefab, append a GUID to its name, size its sprite for HD or non-HD screens, add a
 * doubled BoxCollider and attach a behaviour component that AnimationController's callback starts.
 * The arcs for EmitMoney, EmitGold, EmitExp and EmitEnergy come from the GetAnim helpers, which
 * clamp end points into a fixed rectangle.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Only EmitMoney, EmitGold, EmitExp and EmitEnergy check AnimationController.Instance before using
/// it. Every other spawn method calls it unconditionally, so it has to exist in the scene before
/// any of them runs.
/// </summary>
public class EffectsController : Singleton<EffectsController> {

	private const string SILVER_PATH = "Items/SILVER";
	private const string SILVERBIG_PATH = "Items/SILVERBIG";
	/// <summary>
	/// Clamp rectangle used by SetInBounds: x is held within -330..400 and y within -150..250, so
	/// animated end points stay inside this area.
	/// </summary>
	private const float yMinDiapason = -150;
	private const float yMaxDiapason = 250;
	private const float xMinDiapason = -330;
	private const float xMaxDiapason = 400;
    /// <summary>
    /// Prefab caches: EmitMoney, EmitExp, EmitEnergy, EmitToolsEffect1 and
    /// EmitSearchObjectFoundedParticles fill their field on first use, so later calls skip
    /// Resources.Load.
    /// </summary>
    GameObject silverPrefab, silverBigPrefab, moneyPrefabUniversal, expPrefabUniversal, energyPrefabUniversal, toolsEffect1Prefab, searchObjectFoundedParticles;
    
	/// <summary>
	/// Sampling rectangle for GenerateDestPosition: x in -400..400 and y in -300..300, with zValue
	/// as the fixed depth of every returned point.
	/// </summary>
	float xmin = -400f;
	float xmax = +400f;
	float ymin = -300f;
	float ymax = +300f;
    float zValue = -2f;

    /// <summary>
    /// Maps an effect id to a reward mix. Each listed case first emits experience at this
    /// controller's position, 3 units lower on z, with a wait of 5 and a per-case amount: 12 for
    /// Effect1–6, 18 for Effect7–18, rising to 70 for Effect352 and Effect400–403. Effect17–53 emit
    /// their items within this call; the others start a coroutine. A value with no case only logs,
    /// since there is no default branch.
    /// </summary>
    public  void EmitEffect(CollectionEffect effect) {
		Debug.Log("CollectionEff!!!");
		switch (effect) {
		// Effect1–16 pair the experience with a matching coroutine. Coroutines run on this
		// component, so disabling or destroying it stops any emissions not yet released.
		case CollectionEffect.Effect1:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),12,5);
			StartCoroutine(c_effect001());
			break;
		case CollectionEffect.Effect2:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),12,5);
			StartCoroutine(c_effect002());
			break;
		case CollectionEffect.Effect3:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),12,5);
			StartCoroutine(c_effect003());
			break;
		case CollectionEffect.Effect4:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),12,5);
			StartCoroutine(c_effect004());
			break;
		case CollectionEffect.Effect5:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),12,5);
			StartCoroutine(c_effect005());
			break;
		case CollectionEffect.Effect6:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),12,5);
			StartCoroutine(c_effect006());
			break;
		case CollectionEffect.Effect7:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),18,5);
			StartCoroutine(c_effect007());
			break;
		case CollectionEffect.Effect8:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),18,5);
			StartCoroutine(c_effect008());
			break;
		case CollectionEffect.Effect9:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),18,5);
			StartCoroutine(c_effect009());
			break;
		case CollectionEffect.Effect10:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),18,5);
			StartCoroutine(c_effect010());
			break;
		case CollectionEffect.Effect11:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),18,5);
			StartCoroutine(c_effect011());
			break;
		case CollectionEffect.Effect12:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),18,5);
			StartCoroutine(c_effect012());
			break;
		case CollectionEffect.Effect13:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),18,5);
			StartCoroutine(c_effect013());
			break;
		case CollectionEffect.Effect14:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),18,5);
			StartCoroutine(c_effect014());
			break;
		case CollectionEffect.Effect15:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),18,5);
			StartCoroutine(c_effect015());
			break;
		case CollectionEffect.Effect16:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),18,5);
			StartCoroutine(c_effect016());
			break;
		// From Effect17 onward rewards are emitted directly, all in the same frame. Each
		// EmitObject call spawns its own object, so the three T0001 calls in Effect19 give three
		// items.
		case CollectionEffect.Effect17:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),18,5);
			print("collection effect 17");
			GoldEffect(1);
			EmitObject("C00003");
			break;
		case CollectionEffect.Effect18:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),18,5);
			GoldEffect(2);
			break;
		case CollectionEffect.Effect19:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),24,5);
			GoldEffect(1);
			EmitObject("T0001");
			EmitObject("T0001");
			EmitObject("T0001");
			break;
		case CollectionEffect.Effect20:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),24,5);
			EmitObject("T0005");
			break;
		case CollectionEffect.Effect21:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),24,5);
			EmitBonus("B00006");
			break;
		case CollectionEffect.Effect22:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),24,5);
			// Direct cases put the whole silver value into one SilverEffect call, 1000 here,
			// whereas the coroutines split value over several items.
			SilverEffect(1000);
			GoldEffect(1);
			break;
		case CollectionEffect.Effect23:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),24,5);
			EmitObject("T0005");
			break;
		case CollectionEffect.Effect24:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),24,5);
			EmitObject("T0002");
			break;
		case CollectionEffect.Effect25:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),28,5);
			SilverEffect(1250);
			break;
		case CollectionEffect.Effect26:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),28,5);
			SilverEffect(750);
			GoldEffect(1);
			break;
		case CollectionEffect.Effect27:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),28,5);
			GoldEffect(2);
			break;
		case CollectionEffect.Effect28:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),40,5);
			EmitBonus("B00008");
			GoldEffect(1);
			break;
		case CollectionEffect.Effect29:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),40,5);
			GoldEffect(1);
			break;
		case CollectionEffect.Effect30:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),40,5);
			GoldEffect(3);
			break;
		case CollectionEffect.Effect31:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),40,5);
			SilverEffect(1000);
			GoldEffect(1);
			break;
		case CollectionEffect.Effect32:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),40,5);
			SilverEffect(1250);
			EmitObject("C00001");
			break;
		case CollectionEffect.Effect33:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),40,5);
			SilverEffect(1500);
			GoldEffect(2);
			break;
		case CollectionEffect.Effect34:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			GoldEffect(2);
			break;
		case CollectionEffect.Effect35:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			EmitObject("C00002");
			GoldEffect(1);
			break;
		case CollectionEffect.Effect36:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			SilverEffect(750);
			GoldEffect(1);
			break;
		case CollectionEffect.Effect37:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			GoldEffect(1);
			break;
		case CollectionEffect.Effect38:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			EmitObject("T0001");
			GoldEffect(2);
			break;
		case CollectionEffect.Effect39:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			GoldEffect(2);
			break;
		case CollectionEffect.Effect40:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			GoldEffect(5);
			break;
		case CollectionEffect.Effect41:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			EmitObject("T0002");
			GoldEffect(1);
			break;
		case CollectionEffect.Effect42:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			GoldEffect(1);
			break;
		case CollectionEffect.Effect43:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			SilverEffect(1250);
			GoldEffect(2);
			break;
		case CollectionEffect.Effect44:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			GoldEffect(3);
			break;
		case CollectionEffect.Effect45:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			EmitObject("T0001");
			GoldEffect(1);
			break;
		case CollectionEffect.Effect46:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),60,5);
			EmitObject("C00002");
			break;
		case CollectionEffect.Effect47:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),60,5);
			SilverEffect(500);
			GoldEffect(2);
			break;
		case CollectionEffect.Effect48:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),60,5);
			GoldEffect(4);
			break;
		case CollectionEffect.Effect49:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),60,5);
			SilverEffect(1250);
			GoldEffect(3);
			break;
		case CollectionEffect.Effect50:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),60,5);
			SilverEffect(1250);
			GoldEffect(4);
			break;
		case CollectionEffect.Effect51:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),60,5);
			EmitObject("C00003");
			break;
		case CollectionEffect.Effect52:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),60,5);
			EmitObject("T0005");
			break;
		case CollectionEffect.Effect53:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),60,5);
			GoldEffect(5);
			break;
		// Effect100 onward returns to coroutine-driven emission, with experience amounts between
		// 30 and 70.
		case CollectionEffect.Effect100:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			StartCoroutine(c_effect100());
			break;
		case CollectionEffect.Effect101:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			StartCoroutine(c_effect101());
			break;
		case CollectionEffect.Effect102:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			StartCoroutine(c_effect102());
			break;
		case CollectionEffect.Effect103:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			StartCoroutine(c_effect103());
			break;
		case CollectionEffect.Effect104:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			StartCoroutine(c_effect104());
			break;
		case CollectionEffect.Effect105:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			StartCoroutine(c_effect105());
			break;
		case CollectionEffect.Effect106:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			StartCoroutine(c_effect106());
			break;
		case CollectionEffect.Effect107:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			StartCoroutine(c_effect107());
			break;
		case CollectionEffect.Effect108:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			StartCoroutine(c_effect108());
			break;
		case CollectionEffect.Effect109:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			StartCoroutine(c_effect109());
			break;

		case CollectionEffect.Effect150:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			StartCoroutine(c_effect150());
			break;
		case CollectionEffect.Effect151:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			StartCoroutine(c_effect151());
			break;
		case CollectionEffect.Effect200:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			StartCoroutine(c_effect200());
			break;
		case CollectionEffect.Effect201:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			StartCoroutine(c_effect201());
			break;
		case CollectionEffect.Effect202:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			StartCoroutine(c_effect202());
			break;

		case CollectionEffect.Effect250:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),30,5);
			StartCoroutine(c_effect250());
			break;
		case CollectionEffect.Effect251:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			StartCoroutine(c_effect251());
			break;

		case CollectionEffect.Effect300:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),30,5);
			StartCoroutine(c_effect300());
			break;
		case CollectionEffect.Effect301:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),40,5);
			StartCoroutine(c_effect301());
			break;
		case CollectionEffect.Effect302:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			StartCoroutine(c_effect302());
			break;

		case CollectionEffect.Effect350:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),50,5);
			StartCoroutine(c_effect350());
			break;
		case CollectionEffect.Effect351:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),60,5);
			StartCoroutine(c_effect351());
			break;
		case CollectionEffect.Effect352:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),70,5);
			StartCoroutine(c_effect352());
			break;
		case CollectionEffect.Effect400:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),70,5);
			StartCoroutine(c_effect400());
			break;
		case CollectionEffect.Effect401:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),70,5);
			StartCoroutine(c_effect401());
			break;
		case CollectionEffect.Effect402:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),70,5);
			StartCoroutine(c_effect402());
			break;
		case CollectionEffect.Effect403:
			EmitExp(new Vector3 (transform.position.x,transform.position.y,transform.position.z-3),70,5);
			StartCoroutine(c_effect403());
			break;

		}
	}

	/// <summary>
	/// Seven SilverEffect calls of 50, released from 0 to 0.6 s, so the Setup values add to 350.
	/// </summary>
	protected IEnumerator c_effect001(){
		for(int i = 0; i < 7; i++){
			SilverEffect(50);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Five silver items of 100 each, 500 in total.
	/// </summary>
	protected IEnumerator c_effect002(){
		for(int i = 0; i < 5; i++){
			SilverEffect(100);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Single bonus spawned on the first frame; nothing follows the wait, so it only delays the
	/// coroutine's end.
	/// </summary>
	protected IEnumerator c_effect003(){
		EmitBonus("B00001");
		yield return new WaitForSeconds(0.1f);
	}

	protected IEnumerator c_effect004(){
		EmitBonus("B00004");
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// A one-iteration loop equals one call followed by a 0.1 s wait. The same pattern recurs in
	/// later coroutines.
	/// </summary>
	protected IEnumerator c_effect005(){
		for(int i = 0; i < 1; i++){
			GoldEffect(1);
			yield return new WaitForSeconds(0.1f);
		}
	}

	protected IEnumerator c_effect006(){
		EmitBonus("B00005");
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// A single EnergyEffect; the wait afterwards changes nothing visible.
	/// </summary>
	protected IEnumerator c_effect007(){
		EnergyEffect();
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// Seven silver of 100 from 0 to 0.6 s, then one of 50 at 0.7 s, totalling 750.
	/// </summary>
	protected IEnumerator c_effect008(){
		for(int i = 0; i < 7; i++){
			SilverEffect(100);
			yield return new WaitForSeconds(0.1f);
		}
		SilverEffect(50);
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// Seven silver of 50 (350), then one gold at 0.7 s.
	/// </summary>
	protected IEnumerator c_effect009(){
		for(int i = 0; i < 7; i++){
			SilverEffect(50);
			yield return new WaitForSeconds(0.1f);
		}
		GoldEffect(1);
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// Silver first, then gold: five 100s at 0–0.4 s, then gold at 0.5 s and 0.6 s.
	/// </summary>
	protected IEnumerator c_effect010(){
		for(int i = 0; i < 5; i++){
			SilverEffect(100);
			yield return new WaitForSeconds(0.1f);
		}
		for(int i = 0; i < 2; i++){
			GoldEffect(1);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Three silver of 50, then an energy item at 0.3 s.
	/// </summary>
	protected IEnumerator c_effect011(){
		for(int i = 0; i < 3; i++){
			SilverEffect(50);
			yield return new WaitForSeconds(0.1f);
		}
		EnergyEffect();
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// Five silver of 200, 1000 in total.
	/// </summary>
	protected IEnumerator c_effect012(){
		for(int i = 0; i < 5; i++){
			SilverEffect(200);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Five silver of 250, 1250 in total.
	/// </summary>
	protected IEnumerator c_effect013(){
		for(int i = 0; i < 5; i++){
			SilverEffect(250);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Six silver of 250 (1500), then one gold at 0.6 s.
	/// </summary>
	protected IEnumerator c_effect014(){
		for(int i = 0; i < 6; i++){
			SilverEffect(250);
			yield return new WaitForSeconds(0.1f);
		}
		for(int i = 0; i < 1; i++){
			GoldEffect(1);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Two gold items, at 0 and 0.1 s.
	/// </summary>
	protected IEnumerator c_effect015(){
		for(int i = 0; i < 2; i++){
			GoldEffect(1);
			yield return new WaitForSeconds(0.1f);
		}
	}
	/// <summary>
	/// Seven silver of 250, 1750 in total.
	/// </summary>
	protected IEnumerator c_effect016(){
		for(int i = 0; i < 7; i++){
			SilverEffect(250);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Five silver of 250 (1250), then gold at 0.5, 0.6 and 0.7 s.
	/// </summary>
	protected IEnumerator c_effect100(){
		for(int i = 0; i < 5; i++){
			SilverEffect(250);
			yield return new WaitForSeconds(0.1f);
		}
		for(int i = 0; i < 3; i++){
			GoldEffect(1);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Four gold items from 0 to 0.3 s.
	/// </summary>
	protected IEnumerator c_effect101(){
		for(int i = 0; i < 4; i++){
			GoldEffect(1);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Five T0001 objects through the private EmitObject, each with its own random offset.
	/// </summary>
	protected IEnumerator c_effect102(){
		for(int i = 0; i < 5; i++){
			EmitObject("T0001");
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Gold first, then T0001 objects at 0.1, 0.2 and 0.3 s.
	/// </summary>
	protected IEnumerator c_effect103(){
		for(int i = 0; i < 1; i++){
			GoldEffect(1);
			yield return new WaitForSeconds(0.1f);
		}
		for(int i = 0; i < 3; i++){
			EmitObject("T0001");
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Eight silver of 250, 2000 in total.
	/// </summary>
	protected IEnumerator c_effect104(){
		for(int i = 0; i < 8; i++){
			SilverEffect(250);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Gold first, then five silver of 100 from 0.1 s.
	/// </summary>
	protected IEnumerator c_effect105(){
		for(int i = 0; i < 1; i++){
			GoldEffect(1);
			yield return new WaitForSeconds(0.1f);
		}
		for(int i = 0; i < 5; i++){
			SilverEffect(100);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// The only coroutine spaced at 0.2 s: gold at 0 and 0.2 s.
	/// </summary>
	protected IEnumerator c_effect106(){
		for(int i = 0; i < 2; i++){
			GoldEffect(1);
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Seven T0001 objects from 0 to 0.6 s.
	/// </summary>
	protected IEnumerator c_effect107(){
		for(int i = 0; i < 7; i++){
			EmitObject("T0001");
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Ten silver of 250 (2500) released over 0.9 s.
	/// </summary>
	protected IEnumerator c_effect108(){
		for(int i = 0; i < 10; i++){
			SilverEffect(250);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Five silver of 100, then three T0001 objects from 0.5 s.
	/// </summary>
	protected IEnumerator c_effect109(){
		for(int i = 0; i < 5; i++){
			SilverEffect(100);
			yield return new WaitForSeconds(0.1f);
		}
		for(int i = 0; i < 3; i++){
			EmitObject("T0001");
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Five silver of 100, then one C00002 object at 0.5 s.
	/// </summary>
	protected IEnumerator c_effect150(){
		for(int i = 0; i < 5; i++){
			SilverEffect(100);
			yield return new WaitForSeconds(0.1f);
		}
		for(int i = 0; i < 1; i++){
			EmitObject("C00002");
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Three gold items from 0 to 0.2 s.
	/// </summary>
	protected IEnumerator c_effect151(){
		for(int i = 0; i < 3; i++){
			GoldEffect(1);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Five silver of 400 (2000), then one C00001 object at 0.5 s.
	/// </summary>
	protected IEnumerator c_effect200(){
		for(int i = 0; i < 5; i++){
			SilverEffect(400);
			yield return new WaitForSeconds(0.1f);
		}
		for(int i = 0; i < 1; i++){
			EmitObject("C00001");
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Ten silver of 300 (3000), then gold at 1.0 and 1.1 s.
	/// </summary>
	protected IEnumerator c_effect201(){
		for(int i = 0; i < 10; i++){
			SilverEffect(300);
			yield return new WaitForSeconds(0.1f);
		}
		for(int i = 0; i < 2; i++){
			GoldEffect(1);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Four gold items from 0 to 0.3 s.
	/// </summary>
	protected IEnumerator c_effect202(){
		for(int i = 0; i < 4; i++){
			GoldEffect(1);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Gold and silver are spawned together on each step, so four pairs appear 0.1 s apart rather
	/// than two separate runs.
	/// </summary>
	protected IEnumerator c_effect250(){
		for(int i = 0; i < 4; i++){
			GoldEffect(1);
			SilverEffect(250);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Four silver of 500 (2000), then one C00003 object at 0.4 s.
	/// </summary>
	protected IEnumerator c_effect251(){
		for(int i = 0; i < 4; i++){
			SilverEffect(500);
			yield return new WaitForSeconds(0.1f);
		}
		for(int i = 0; i < 1; i++){
			EmitObject("C00003");
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// A C00002 object first, then five gold from 0.1 s.
	/// </summary>
	protected IEnumerator c_effect300(){
		for(int i = 0; i < 1; i++){
			EmitObject("C00002");
			yield return new WaitForSeconds(0.1f);
		}
		for(int i = 0; i < 5; i++){
			GoldEffect(1);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Three gold, then five silver of 1000 (5000) from 0.3 s.
	/// </summary>
	protected IEnumerator c_effect301(){
		for(int i = 0; i < 3; i++){
			GoldEffect(1);
			yield return new WaitForSeconds(0.1f);
		}
		for(int i = 0; i < 5; i++){
			SilverEffect(1000);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Five gold items from 0 to 0.4 s.
	/// </summary>
	protected IEnumerator c_effect302(){
		for(int i = 0; i < 5; i++){
			GoldEffect(1);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// A C00003 object first, then five NYGoldEffect coins from 0.1 s.
	/// </summary>
	protected IEnumerator c_effect350(){
		for(int i = 0; i < 1; i++){
			EmitObject("C00003");
			yield return new WaitForSeconds(0.1f);
		}
		for(int i = 0; i < 5; i++){
			NYGoldEffect(1);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Five NYGoldEffect coins, then seven silver of 500 (3500) from 0.5 s.
	/// </summary>
	protected IEnumerator c_effect351(){
		for(int i = 0; i < 5; i++){
			NYGoldEffect(1);
			yield return new WaitForSeconds(0.1f);
		}
		for(int i = 0; i < 7; i++){
			SilverEffect(500);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Seven NYGoldEffect coins from 0 to 0.6 s.
	/// </summary>
	protected IEnumerator c_effect352(){
		for(int i = 0; i < 7; i++){
			NYGoldEffect(1);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Ten gold items released over 0.9 s.
	/// </summary>
	protected IEnumerator c_effect400(){
		for(int i = 0; i < 10; i++){
			GoldEffect(1);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Eight gold, then five silver of 500 (2500) from 0.8 s.
	/// </summary>
	protected IEnumerator c_effect401(){
		for(int i = 0; i < 8; i++){
			GoldEffect(1);
			yield return new WaitForSeconds(0.1f);
		}
		for(int i = 0; i < 5; i++){
			SilverEffect(500);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Six silver of 500 (3000), then ten T0001 objects from 0.6 s, the last at 1.5 s.
	/// </summary>
	protected IEnumerator c_effect402(){
		for(int i = 0; i < 6; i++){
			SilverEffect(500);
			yield return new WaitForSeconds(0.1f);
		}
		for(int i = 0; i < 10; i++){
			EmitObject("T0001");
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// A single C00005 object.
	/// </summary>
	protected IEnumerator c_effect403(){
		for(int i = 0; i < 1; i++){
			EmitObject("C00005");
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Spawns the Items/C00003 prefab at (0, 0, -20) with no random offset and sizes it for the
	/// screen. Its EnergyObject starts only from the AnimatePingPong callback, while sparks fire at
	/// the same point straight away.
	/// </summary>
	private void EnergyEffect(){
		GameObject silver = Utility.CreateObject("Items/C00003");
		silver.transform.position = Vector3.zero - Vector3.forward * 20;
		// Sets the name to the object's string form followed by a GUID, rather than appending as
		// the other spawners do. Either way each instance gets a distinct name.
		silver.name = silver + System.Guid.NewGuid().ToString();
		if(!DeviceManager.isScreenHD()){
			silver.GetComponent<SpriteBase>().SetSize(64,64);
		}else{
			silver.GetComponent<SpriteBase>().SetSize(128,128);
		}
		// The collider is sized after SetSize, at twice the sprite's width and height, with zero
		// depth.
		SpriteBase sprite = silver.GetComponent<SpriteBase>();
		silver.AddComponent<BoxCollider>().size = new Vector3(sprite.width * 2, sprite.height * 2,0);
		// Reuses an EnergyObject already on the prefab and adds one only when it is missing, so
		// the object never carries two.
		EnergyObject eo = null;
		eo = silver.GetComponent<EnergyObject>();
		if(!eo){
			eo = silver.AddComponent<EnergyObject>();
		}
		// eo is captured by the callback; StartObject runs when AnimationController invokes it,
		// not at this point.
		AnimationController.Instance.AnimatePingPong(silver, () => {
			eo.StartObject();
		});
		Utility.FireSparks(Vector3.zero - Vector3.forward * 20);
	}
	
	/// <summary>
	/// Spawns one silver item from Items/SILVERUNIVERSAL, arcs it, and passes number with a wait of
	/// 5 to Setup only from the animation callback. EmitMoney, by contrast, calls Setup
	/// immediately.
	/// </summary>
	private void SilverEffect(int number){
		SilverObjectUniversal sou = Utility.CreateObject("Items/SILVERUNIVERSAL").GetComponent<SilverObjectUniversal>();
		sou.gameObject.name += System.Guid.NewGuid().ToString();
		Debug.Log(sou.transform.position);
		// Vector3.zero minus forward × 10 is (0, 0, -10); the random offset is added to it, so
		// silver sits at a different depth from the gold and bonus spawns at -20.
		sou.transform.position = Vector3.zero - Vector3.forward * 10 + Utility.GetRandomCircleAddition(50);
		// The collider reads the sprite's width and height as they are at this point, before the
		// SetSize below, doubled in x and y.
		sou.gameObject.GetComponent<BoxCollider>().size = new Vector3(sou.GetComponent<SpriteBase>().width * 2, sou.GetComponent<SpriteBase>().height * 2,0);
		// Non-HD screens get 64×45 and HD screens 128×90, the same aspect at twice the size.
		if(!DeviceManager.isScreenHD()){
			sou.GetComponent<SpriteBase>().SetSize(64,45);
		}else{
			sou.GetComponent<SpriteBase>().SetSize(128,90);
		}
		
		AnimationController.Instance.AnimateArc(sou.gameObject, delegate {
			sou.Setup(number, 5f);
		});
	}

	/// <summary>
	/// Loads Items/GOLD4 on every call, with no cache, and spawns it at (0, 0, -20) plus a random
	/// offset. It adds a GoldObject whose StartObject(number) runs from the AnimateArc callback.
	/// </summary>
	private void GoldEffect(int number){
		GameObject goldPrefab = Resources.Load("Items/GOLD4", typeof(GameObject)) as GameObject;
		GameObject gold = Instantiate(goldPrefab, Vector3.zero - Vector3.forward * 20 + Utility.GetRandomCircleAddition(50), Quaternion.identity) as GameObject;
		gold.name += System.Guid.NewGuid().ToString();
		if(!DeviceManager.isScreenHD()){
			// Non-HD screens get half scale on the transform instead of a SetSize call.
			gold.transform.localScale = Vector3.one * 0.5f;
		}else{
			gold.transform.localScale = Vector3.one;
		}
		float width = gold.GetComponent<SpriteBase>().width;
		float height = gold.GetComponent<SpriteBase>().height;
		gold.AddComponent<BoxCollider>().size = new Vector3(width * 2, height * 2,0);
		GoldObject goldComponent = gold.AddComponent<GoldObject>();
		AnimationController.Instance.AnimateArc(gold, delegate {
			goldComponent.StartObject(number);
		});
	}
	
	/// <summary>
	/// Same flow as GoldEffect with the Items/gold_coinNY prefab. It caps the sprite with
	/// setMaxSize (128 non-HD, 256 HD) instead of scaling the transform.
	/// </summary>
	private void NYGoldEffect(int number){
		GameObject goldPrefab = Resources.Load("Items/gold_coinNY", typeof(GameObject)) as GameObject;
		GameObject gold = Instantiate(goldPrefab, Vector3.zero - Vector3.forward * 20 + Utility.GetRandomCircleAddition(50), Quaternion.identity) as GameObject;
		gold.name += System.Guid.NewGuid().ToString();
		if(!DeviceManager.isScreenHD()){
			gold.GetComponent<SpriteBase>().setMaxSize(128);
		}else{
			gold.GetComponent<SpriteBase>().setMaxSize(256);
		}
		float width = gold.GetComponent<SpriteBase>().width;
		float height = gold.GetComponent<SpriteBase>().height;
		gold.AddComponent<BoxCollider>().size = new Vector3(width * 2, height * 2,0);
		GoldObject goldComponent = gold.AddComponent<GoldObject>();
		AnimationController.Instance.AnimateArc(gold, delegate {
			goldComponent.StartObject(number);
		});

	}

	/// <summary>
	/// Spawns Items/pPrefabId at (0, 0, -20) plus a random offset and adds a CollectionObject. The
	/// AnimateArc callback starts it with the info looked up for pPrefabId. EmitEffect and the
	/// coroutines use this overload; the public one below takes a position instead.
	/// </summary>
	void EmitObject(string pPrefabId){
		Debug.Log("Emit Object " + pPrefabId);
		// newObject starts null and is filled through the ref argument before Instantiate uses it.
		GameObject newObject = null;
		U.LoadPrefabIfNeeded(ref newObject, "Items/" + pPrefabId);
		Vector3 position = Vector3.zero - Vector3.forward * 20 + Utility.GetRandomCircleAddition(50);
		GameObject obj = (GameObject)Instantiate(newObject, position, Quaternion.identity);
		
		obj.name += System.Guid.NewGuid().ToString();
		if(!DeviceManager.isScreenHD()){
			obj.GetComponent<SpriteBase>().SetSize(64,64);
		}else{
			obj.GetComponent<SpriteBase>().SetSize(128,128);
		}
		
		float width = obj.GetComponent<SpriteBase>().width;
		float height = obj.GetComponent<SpriteBase>().height;
		Vector3 size = new Vector3(2 * width, 2 * height, 0);
		obj.AddComponent<BoxCollider>().size = size;
		// Clears the text of the first SpriteText found on the object or its children, if there is
		// one, so the spawned item shows no label.
		SpriteText txt = obj.GetComponentInChildren<SpriteText>();
		if(txt) txt.Text = string.Empty;
		var collectionObject = obj.AddComponent<CollectionObject>();

		AnimationController.Instance.AnimateArc(obj, delegate {
			// The info lookup runs inside the callback, when the animation calls it, not at spawn
			// time.
			collectionObject.StartObject(GS.resourceParser.GetObjectInfoForPrefabId(pPrefabId));
		});
	}
	
	/// <summary>
	/// Like the private EmitObject but with no random offset, so bonuses spawned together overlap
	/// at (0, 0, -20). It adds a BonusObject and starts it from AnimatePingPong instead of
	/// AnimateArc.
	/// </summary>
	void EmitBonus(string bonusId){
		Debug.Log("Emit Bonus Object " + bonusId);
		GameObject bonus = Resources.Load("Items/" + bonusId, typeof(GameObject)) as GameObject;
		GameObject bonusObj = Instantiate(bonus, Vector3.zero - Vector3.forward * 20, Quaternion.identity) as GameObject;
		bonusObj.name += System.Guid.NewGuid().ToString();
		if(!DeviceManager.isScreenHD()){
			bonusObj.GetComponent<SpriteBase>().SetSize(64,64);
		}else{
			bonusObj.GetComponent<SpriteBase>().SetSize(128,128);
		}
		float width = bonusObj.GetComponent<SpriteBase>().width;
		float height = bonusObj.GetComponent<SpriteBase>().height;
		bonusObj.AddComponent<BoxCollider>().size = new Vector3(2*width, 2*height, 0);
		SpriteText txt = bonusObj.GetComponentInChildren<SpriteText>();
		if(txt) txt.Text = string.Empty;
		var bonusComponent = bonusObj.AddComponent<BonusObject>(); 		
		
		AnimationController.Instance.AnimatePingPong(bonusObj, delegate {
			bonusComponent.StartObject(GS.resourceParser.GetObjectInfoForPrefabId(bonusId));
		});
	}
	
	/// <summary>
	/// Public entry that runs c_emitBonusContinously on this component. It returns at once while
	/// emission continues over later frames.
	/// </summary>
	public void emitBonusContinously(string id, Vector3 position, int count, int patCount){
        StartCoroutine(c_emitBonusContinously(id, position, count, patCount));
	}
	
	/// <summary>
	/// Splits count into batches of patCount, spawning one object per batch 0.1 s apart, then a
	/// final object carrying the remainder. Example: count 23 with patCount 5 gives div 4 and rem
	/// 3, so four objects of 5 and then one of 3. When count divides evenly, as 20 by 5, the final
	/// object is still spawned with a count of 0. A patCount of 0 throws DivideByZeroException on
	/// the first line.
	/// </summary>
	protected IEnumerator c_emitBonusContinously(string id, Vector3 position, int count , int patCount){
		int div = count / patCount;
		int rem = count %  patCount;
		for(int i = 0; i < div; i++){
			emitBonusObject(id, position + Utility.GetRandomCircleAddition(50), patCount);
			yield return new WaitForSeconds(0.1f);
		}
		emitBonusObject(id, position + Utility.GetRandomCircleAddition(50), rem);
	}
    
    /// <summary>
    /// Spawns Items/id at the exact position given, z included, and clears its label. A BonusObject
    /// is filled with ResourceAPI.GetBonus(id) and count once AnimateArc invokes the callback.
    /// </summary>
    public void emitBonusObject(string id, Vector3 position, int count){
		Debug.Log("Emit Bonus Object " + id);
		string path = "Items/" + id;
		// If no prefab exists at the path, Load returns null and the Instantiate below throws.
		GameObject bonus = (GameObject) Resources.Load(path, typeof(GameObject));
		GameObject bonusObj = (GameObject)Instantiate(bonus, position, Quaternion.identity);
		bonusObj.name += System.Guid.NewGuid().ToString();
		if(!DeviceManager.isScreenHD()){
			bonusObj.GetComponent<SpriteBase>().SetSize(64,64);
		}else{
			bonusObj.GetComponent<SpriteBase>().SetSize(128,128);
		}
		float width = bonusObj.GetComponent<SpriteBase>().width;
		float height = bonusObj.GetComponent<SpriteBase>().height;
		bonusObj.AddComponent<BoxCollider>().size = new Vector3(width*2, height*2, 0);
		if(bonusObj.GetComponentInChildren<SpriteText>()){
			bonusObj.GetComponentInChildren<SpriteText>().Text = string.Empty;
		}
		var bonusMonoBehavior = bonusObj.AddComponent<BonusObject>(); 
        AnimationController.Instance.AnimateArc(bonusObj, delegate
        {
            bonusMonoBehavior.startObject(ResourceAPI.GetBonus(id), count);
        });
	}

    /// <summary>
    /// Spawns Items/bonusId at pos with z replaced by -20, so pos (120, 80, 5) becomes (120, 80,
    /// -20). It adds a CollectionObject started from AnimatePingPong with the info for bonusId.
    /// </summary>
    public void EmitObject(string bonusId, Vector3 pos)
    {
        Debug.Log("Emit Object " + bonusId);
        GameObject bonusPrefab = Resources.Load("Items/" + bonusId, typeof(GameObject)) as GameObject;
        GameObject bonusObj = Instantiate(bonusPrefab, new Vector3(pos.x, pos.y, 0) - Vector3.forward * 20, Quaternion.identity) as GameObject;

        bonusObj.name += System.Guid.NewGuid().ToString();
        if (!DeviceManager.isScreenHD())
        {
            bonusObj.GetComponent<SpriteBase>().SetSize(64, 64);
        } else
        {
            bonusObj.GetComponent<SpriteBase>().SetSize(128, 128);
        }

        float width = bonusObj.GetComponent<SpriteBase>().width;
        float height = bonusObj.GetComponent<SpriteBase>().height;
        bonusObj.AddComponent<BoxCollider>().size = new Vector3(2 * width, 2 * height, 0);

        SpriteText txt = bonusObj.GetComponentInChildren<SpriteText>();
        if (txt)
            txt.Text = string.Empty;

        var bonus = bonusObj.AddComponent<CollectionObject>();

        AnimationController.Instance.AnimatePingPong(bonusObj, delegate
        {
            bonus.StartObject(GS.resourceParser.GetObjectInfoForPrefabId(bonusId));
        });
    }

    /// <summary>
    /// Same steps as the public EmitObject except that the callback calls StartObjectChest. A
    /// change to the spawn setup in one method has a counterpart in the other.
    /// </summary>
    public void EmitObjectChest(string bonusId, Vector3 pos)
    {
        GameObject bonusPrefab = Resources.Load("Items/" + bonusId, typeof(GameObject)) as GameObject;
        GameObject bonusObj = Instantiate(bonusPrefab, new Vector3(pos.x, pos.y, 0) - Vector3.forward * 20, Quaternion.identity) as GameObject;
        
        bonusObj.name += System.Guid.NewGuid().ToString();
        if (!DeviceManager.isScreenHD())
        {
            bonusObj.GetComponent<SpriteBase>().SetSize(64, 64);
        } else
        {
            bonusObj.GetComponent<SpriteBase>().SetSize(128, 128);
        }
        
        float width = bonusObj.GetComponent<SpriteBase>().width;
        float height = bonusObj.GetComponent<SpriteBase>().height;
        bonusObj.AddComponent<BoxCollider>().size = new Vector3(2 * width, 2 * height, 0);
        
        SpriteText txt = bonusObj.GetComponentInChildren<SpriteText>();
        if (txt)
            txt.Text = string.Empty;
        
        var bonus = bonusObj.AddComponent<CollectionObject>();
        
        AnimationController.Instance.AnimatePingPong(bonusObj, delegate
        {
            bonus.StartObjectChest(GS.resourceParser.GetObjectInfoForPrefabId(bonusId));
        });
    }


    /// <summary>
    /// Returns a uniform random point in the xmin..xmax by ymin..ymax rectangle at depth zValue.
    /// Each axis draws its own Random.value, so a value of 0.25 for x gives -400 + 0.25 × 800 =
    /// -200.
    /// </summary>
    private Vector3 GenerateDestPosition(){
		
		float newX = xmin + UnityEngine.Random.value * (xmax - xmin);
		float newY = ymin + UnityEngine.Random.value * (ymax - ymin);
			
		return new Vector3(newX, newY, zValue);
	}
		
	/// <summary>
	/// Clamps x to -330..400 and y to -150..250 and leaves z unchanged, so (500, -200, -20) becomes
	/// (400, -150, -20). A point already inside is returned unchanged.
	/// </summary>
	private Vector3 SetInBounds(Vector3 vec){
		if(vec.x < xMinDiapason) vec = new Vector3(xMinDiapason, vec.y, vec.z);
		else if(vec.x > xMaxDiapason) vec = new Vector3(xMaxDiapason, vec.y, vec.z);
		
		if(vec.y < yMinDiapason) vec = new Vector3(vec.x, yMinDiapason, vec.z);
		else if(vec.y > yMaxDiapason) vec = new Vector3(vec.x, yMaxDiapason, vec.z);
				
		vec =  new Vector3(vec.x, vec.y, vec.z);
		return vec;
	}
	
	/// <summary>
	/// Builds the three-point arc passed to MoveAndScaleBySequence: start at the transform's x and
	/// y with z forced to -20, end at a random planar offset clamped by SetInBounds, and middle
	/// halfway between raised 200 in y. Start (0, 0, -20) and end (100, 50, -20) give a middle of
	/// (50, 225, -20). The start itself is not clamped.
	/// </summary>
	private Vector3[] GetAnimPositions(Transform t){
		// onUnitSphere times Random.value has a length of at most 200. Only its x and y are used,
		// so the planar offset can be shorter still.
		Vector3 start = UnityEngine.Random.onUnitSphere * UnityEngine.Random.value * 200f;
		Vector3 startPos = new Vector3(t.transform.position.x, t.transform.position.y, -20);
		Vector3 endPos = startPos + new Vector3(start.x, start.y, 0f);
		endPos = SetInBounds(endPos);
		Vector3 center = (startPos + endPos) * 0.5F;
		center += Vector3.up * 200;
		return new Vector3[] {startPos, center, endPos};
	}
	
	/// <summary>
	/// Same arc as the Transform overload, built from a raw position whose z is likewise replaced
	/// with -20.
	/// </summary>
	private Vector3[] GetAnimPositions(Vector3 startPos){
		Vector3 position = new Vector3(startPos.x, startPos.y, -20);
		Vector3 start = UnityEngine.Random.onUnitSphere * UnityEngine.Random.value * 200f;
		Vector3 endPos = position + new Vector3(start.x, start.y, 0f);
		endPos = SetInBounds(endPos);
		Vector3 center = (position + endPos) * 0.5F;
		center += Vector3.up * 200;
		return new Vector3[] {position, center, endPos};
	}
	
	/// <summary>
	/// Scale keyframes: normal size, doubled in x and y at the middle point, then back to normal,
	/// with z held at 1.
	/// </summary>
	private Vector3[] GetAnimScales(){
		return new Vector3[]{Vector3.one, new Vector3(2, 2, 1), Vector3.one};
	}
	
	/// <summary>
	/// Values paired index by index with the three positions and scales; the middle entry sits at
	/// 0.4 and the last at 0.9.
	/// </summary>
	private float[] GetAnimTimes(){
		return new float[]{0f, 0.4f, 0.9f};
	}
	
	/// <summary>
	/// Spawns a universal silver item at position and calls Setup(numberMoney, waitTime) right
	/// away, then scales it for the screen and attaches silver particles. It moves along a random
	/// arc only when AnimationController exists; otherwise it stays where it was spawned.
	/// </summary>
	public void EmitMoney(Vector3 position, int numberMoney, float waitTime){
		// The prefab is loaded only on first use and kept in the field for later calls.
		if(!moneyPrefabUniversal){
			moneyPrefabUniversal = (GameObject)Resources.Load("Items/SILVERUNIVERSAL", typeof(GameObject));
		}
		GameObject tmp =  (GameObject)Instantiate(moneyPrefabUniversal, position, Quaternion.identity);
		tmp.GetComponent<SilverObjectUniversal>().Setup(numberMoney, waitTime);
		tmp.name += System.Guid.NewGuid().ToString();
		
		if(!DeviceManager.isScreenHD()){
			tmp.transform.localScale = Vector3.one * 0.5f;
		}else{
			tmp.transform.localScale = Vector3.one;
		}
		//emit particles
		GameObject particle = Utility.CreateObject("Effects/SilverParticles", tmp.transform.position - Vector3.forward);
		// Parenting keeps the particles with the item through its arc, offset 1 unit lower on z.
		particle.transform.parent = tmp.transform;
		
		// The arc starts from the spawned transform, at the given x and y but at z -20.
		if(AnimationController.Instance) AnimationController.Instance.MoveAndScaleBySequence(tmp.transform, GetAnimPositions(tmp.transform), GetAnimScales(),GetAnimTimes(), null);
	}
	
	/// <summary>
	/// Same spawn steps as the public EmitObject, with z forced to -20, but it attaches a
	/// WeaponObject that AnimatePingPong's callback starts.
	/// </summary>
	public void EmitWeapon(string bonusId, Vector3 pos){
		GameObject bonusPrefab = Resources.Load("Items/" + bonusId, typeof(GameObject)) as GameObject;
		GameObject bonusObj = Instantiate(bonusPrefab, new Vector3(pos.x,pos.y,0)  - Vector3.forward*20, Quaternion.identity) as GameObject;
		
		bonusObj.name += System.Guid.NewGuid().ToString();
		if(!DeviceManager.isScreenHD()){
			bonusObj.GetComponent<SpriteBase>().SetSize(64,64);
		}else{
			bonusObj.GetComponent<SpriteBase>().SetSize(128,128);
		}
		
		float width = bonusObj.GetComponent<SpriteBase>().width;
		float height = bonusObj.GetComponent<SpriteBase>().height;
		bonusObj.AddComponent<BoxCollider>().size = new Vector3(2*width, 2*height, 0);
		
		SpriteText txt = bonusObj.GetComponentInChildren<SpriteText>();
		if(txt) txt.Text = string.Empty;

		var bonus = bonusObj.AddComponent<WeaponObject>();

		AnimationController.Instance.AnimatePingPong(bonusObj, delegate {
			bonus.StartObject(GS.resourceParser.GetObjectInfoForPrefabId(bonusId));
		});
	}
	
	public void emitWeaponContinously(string id, Vector3 position, int count, int patCount){
		StartCoroutine(c_emitWeaponContinously(id, position, count, patCount));
	}
	
	/// <summary>
	/// Batches exactly as c_emitBonusContinously: count 12 with patCount 5 gives objects of 5 at 0
	/// and 0.1 s and a last one of 2 at 0.2 s. A patCount of 0 throws.
	/// </summary>
	protected IEnumerator c_emitWeaponContinously(string id, Vector3 position, int count , int patCount){
		int div = count / patCount;
		int rem = count %  patCount;
		for(int i = 0; i < div; i++){
			emitWeaponObject(id, position + Utility.GetRandomCircleAddition(50), patCount);
			yield return new WaitForSeconds(0.1f);
		}
		emitWeaponObject(id, position + Utility.GetRandomCircleAddition(50), rem);
	}
	
	/// <summary>
	/// Like emitBonusObject, but a WeaponObject receives ResourceAPI.GetWeapon(id) and count; the
	/// position is used as given.
	/// </summary>
	public void emitWeaponObject(string id, Vector3 position, int count){
		string path = "Items/" + id;
		GameObject bonus = (GameObject) Resources.Load(path, typeof(GameObject));
		GameObject bonusObj = (GameObject)Instantiate(bonus, position, Quaternion.identity);
		bonusObj.name += System.Guid.NewGuid().ToString();
		if(!DeviceManager.isScreenHD()){
			bonusObj.GetComponent<SpriteBase>().SetSize(64,64);
		}else{
			bonusObj.GetComponent<SpriteBase>().SetSize(128,128);
		}
		float width = bonusObj.GetComponent<SpriteBase>().width;
		float height = bonusObj.GetComponent<SpriteBase>().height;
		bonusObj.AddComponent<BoxCollider>().size = new Vector3(width*2, height*2, 0);
		if(bonusObj.GetComponentInChildren<SpriteText>()){
			bonusObj.GetComponentInChildren<SpriteText>().Text = string.Empty;
		}
		var weaponMonoBehavior = bonusObj.AddComponent<WeaponObject>(); 
		AnimationController.Instance.AnimateArc(bonusObj, delegate{
			weaponMonoBehavior.startObject(ResourceAPI.GetWeapon(id), count);
		});
	}

	/// <summary>
	/// Spawns Items/bonusId at pos with z -20 and gives it a StuffObject started with
	/// getStuffData(bonusId) through AnimatePingPong. Unlike the other spawners the collider
	/// matches the sprite's width and height, not twice them, and the GUID is appended after
	/// sizing.
	/// </summary>
	public void EmitCahrger(string bonusId, Vector3 pos){
		GameObject bonusPrefab = Resources.Load("Items/" + bonusId, typeof(GameObject)) as GameObject;
		GameObject bonusObj = Instantiate(bonusPrefab, new Vector3(pos.x,pos.y,0)  - Vector3.forward*20, Quaternion.identity) as GameObject;
		
		if(!DeviceManager.isScreenHD()){
			bonusObj.GetComponent<SpriteBase>().SetSize(64,64);
		}else{
			bonusObj.GetComponent<SpriteBase>().SetSize(128,128);
		}
		bonusObj.name += System.Guid.NewGuid().ToString();
		
		float width = bonusObj.GetComponent<SpriteBase>().width;
		float height = bonusObj.GetComponent<SpriteBase>().height;
		bonusObj.AddComponent<BoxCollider>().size = new Vector3(width, height, 0);
		
		SpriteText txt = bonusObj.GetComponentInChildren<SpriteText>();
		if(txt) txt.Text = string.Empty;

		var bonus = bonusObj.AddComponent<StuffObject>();

		AnimationController.Instance.AnimatePingPong(bonusObj, delegate {
		    bonus.StartObject(GS.resourceParser.getStuffData(bonusId));
		});
	}
	
	/// <summary>
	/// Spawns Items/id at position as given and adds a ToolObject. The AnimateArc callback starts
	/// it with the object info for id and count.
	/// </summary>
	public void emitToolObject(string id, Vector3 position, int count){
		string path = "Items/" + id;
		GameObject bonus = (GameObject) Resources.Load(path, typeof(GameObject));
		GameObject bonusObj = (GameObject)Instantiate(bonus, position, Quaternion.identity);
		bonusObj.name += System.Guid.NewGuid().ToString();
		
		if(!DeviceManager.isScreenHD()){
			bonusObj.GetComponent<SpriteBase>().SetSize(64,64);
		}else{
			bonusObj.GetComponent<SpriteBase>().SetSize(128,128);
		}
		
		float width = bonusObj.GetComponent<SpriteBase>().width;
		float height = bonusObj.GetComponent<SpriteBase>().height;
		bonusObj.AddComponent<BoxCollider>().size = new Vector3(width*2,height*2, 0);
		
		if(bonusObj.GetComponentInChildren<SpriteText>()){
			bonusObj.GetComponentInChildren<SpriteText>().Text = string.Empty;
		}
		var toolMonoBehavior = bonusObj.AddComponent<ToolObject>();
		AnimationController.Instance.AnimateArc(bonusObj, delegate{
			toolMonoBehavior.startObject(GS.resourceParser.GetObjectInfoForPrefabId(id), count);
		});
	}
	
	/// <summary>
	/// Same flow as emitToolObject, but it attaches a ConsumableObject.
	/// </summary>
	public void emitConsumableObject(string id, Vector3 position, int count){
		string path = "Items/" + id;
		GameObject bonus = (GameObject) Resources.Load(path, typeof(GameObject));
		GameObject bonusObj = (GameObject)Instantiate(bonus, position, Quaternion.identity);
		bonusObj.name += System.Guid.NewGuid().ToString();
		
		if(!DeviceManager.isScreenHD()){
			bonusObj.GetComponent<SpriteBase>().SetSize(64,64);
		}else{
			bonusObj.GetComponent<SpriteBase>().SetSize(128,128);
		}
		
		float width = bonusObj.GetComponent<SpriteBase>().width;
		float height = bonusObj.GetComponent<SpriteBase>().height;
		bonusObj.AddComponent<BoxCollider>().size = new Vector3(width*2,height*2, 0);
		
		if(bonusObj.GetComponentInChildren<SpriteText>()){
			bonusObj.GetComponentInChildren<SpriteText>().Text = string.Empty;
		}
		var toolMonoBehavior = bonusObj.AddComponent<ConsumableObject>();
		AnimationController.Instance.AnimateArc(bonusObj, delegate{
			toolMonoBehavior.startObject(GS.resourceParser.GetObjectInfoForPrefabId(id), count);
		});
	}

    /// <summary>
    /// Spawns one GOLD4 item at startPosition and, unlike GoldEffect, starts its GoldObject
    /// immediately rather than from an animation callback. waitTime is assigned before the
    /// StartObject(numGold) call, and no HD scaling is applied.
    /// </summary>
    public void EmitGold(Vector3 startPosition, int numGold, float waitTime)
    {
        GameObject go = Utility.CreateObject("Items/GOLD4");
        go.transform.position = startPosition;
        GoldObject goldComponent = go.AddComponent<GoldObject>();
        // Renaming through the component renames its GameObject, since a component's name is its
        // GameObject's name.
        goldComponent.name += System.Guid.NewGuid().ToString();
        go.AddComponent<BoxCollider>().size = new Vector3(go.GetComponent<SpriteBase>().width * 2, go.GetComponent<SpriteBase>().height * 2, 0);

        goldComponent.waitTime = waitTime;

        GameObject particle = Utility.CreateObject("Effects/GoldParticles", goldComponent.transform.position - Vector3.forward);
        particle.transform.parent = goldComponent.transform;
        goldComponent.StartObject(numGold);

        if (AnimationController.Instance)
            AnimationController.Instance.MoveAndScaleBySequence(goldComponent.transform, GetAnimPositions(goldComponent.transform), GetAnimScales(), GetAnimTimes(), null);
    }

	
	/// <summary>
	/// Spawns an EXPUNIVERSAL item at position, calls Setup(numberExp, waitTime) immediately and
	/// sizes it 64 or 128 square. It moves along a random arc when AnimationController exists.
	/// EmitEffect calls this first for every effect it handles.
	/// </summary>
	public void EmitExp(Vector3 position, int numberExp, float waitTime){
		if(!expPrefabUniversal){
			expPrefabUniversal = (GameObject)Resources.Load("Items/EXPUNIVERSAL", typeof(GameObject));
		}
		GameObject tmp =  (GameObject)Instantiate(expPrefabUniversal, position, Quaternion.identity);
		tmp.GetComponent<ExpObjectUniversal>().Setup(numberExp, waitTime);
		tmp.name += System.Guid.NewGuid().ToString();
		
		if(!DeviceManager.isScreenHD()){
			tmp.GetComponent<SpriteBase>().SetSize(64,64);
		}else{
			tmp.GetComponent<SpriteBase>().SetSize(128,128);
		}
		
		if(AnimationController.Instance) AnimationController.Instance.MoveAndScaleBySequence(tmp.transform, GetAnimPositions(tmp.transform), GetAnimScales(),GetAnimTimes(), null);
	}
	
	/// <summary>
	/// Same steps as EmitExp with the ENERGYUNIVERSAL prefab and its EnergyObjectUniversal
	/// component.
	/// </summary>
	public void EmitEnergy(Vector3 position, int numberEnergy, float waitTime){
		if(!energyPrefabUniversal){
			energyPrefabUniversal = (GameObject)Resources.Load("Items/ENERGYUNIVERSAL", typeof(GameObject));
		}
		GameObject tmp =  (GameObject)Instantiate(energyPrefabUniversal, position, Quaternion.identity);
		tmp.GetComponent<EnergyObjectUniversal>().Setup(numberEnergy, waitTime);
		tmp.name += System.Guid.NewGuid().ToString();
		
		if(!DeviceManager.isScreenHD()){
			tmp.GetComponent<SpriteBase>().SetSize(64,64);
		}else{
			tmp.GetComponent<SpriteBase>().SetSize(128,128);
		}
		
		if(AnimationController.Instance) AnimationController.Instance.MoveAndScaleBySequence(tmp.transform, GetAnimPositions(tmp.transform), GetAnimScales(),GetAnimTimes(), null);
	}
	
	/// <summary>
	/// Spawns the cached MagnifierEffect at startPosition and has BizieMoveTo move it to
	/// endPosition over time. actionWhenCompleted and the fixed arguments 100, false and 0.1 pass
	/// straight through, and the instance is not kept here.
	/// </summary>
	public void EmitToolsEffect1(Vector3 startPosition, Vector3 endPosition, float time, Action actionWhenCompleted){
		if(!toolsEffect1Prefab){
			toolsEffect1Prefab = Resources.Load("Effects/MagnifierEffect", typeof(GameObject)) as GameObject;
		}
		GameObject tmp =  Instantiate(toolsEffect1Prefab, startPosition, Quaternion.identity) as GameObject;
		tmp.GetComponent<BizieMoveTo>().Move(endPosition, time, 100f, actionWhenCompleted, false, 0.1f);
	}
	
	/// <summary>
	/// Spawns the cached particle prefab at position. The instance is not stored, so removing it is
	/// left to whatever the prefab itself does.
	/// </summary>
	public void EmitSearchObjectFoundedParticles(Vector3 position){
		if(!searchObjectFoundedParticles){
			searchObjectFoundedParticles = Resources.Load("Effects/SearchObjectFoundedParticles", typeof(GameObject)) as GameObject;
		}
		Instantiate(searchObjectFoundedParticles, position, Quaternion.identity);
	}
}
