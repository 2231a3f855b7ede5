/*
 * Runs the store mini-game: crumbs are thrown at product cards on a shelf, and a hit opens that
 * card's question. In the question, each quantity times the card's item value must add up to 32.
 * Store builds the scene, Shelved and Card place trigger boxes for the products, Throw aims and
 * fires, and Answer types into the focused field. Taken products, charged crumbs and the exit
 * rules are read back through Stats, TiendaAlerta and the sound list.
 */
using UnityEngine;
using Xunit;

public class StoreTests : PartyTest
{
	/// <summary>
	/// The store seen from its camera at the origin: a one-item card (id 3, packs of 8) on the left,
	/// a two-item card (id 4, 10 and 4) ahead and a counter (id 5, 5 and 4 each) on the right.
	/// </summary>
	static void Store()
	{
		new GameObject("Store Cam", typeof(Camera)).tag = "MainCamera";
		GameObject crumb = Scenes.Box("Migaja", Vector3.zero, Vector3.one, "Crumble");
		crumb.AddComponent<Rigidbody>();
		GameObject check = new GameObject("Check");
		Host.MakePrefab(crumb);
		Host.MakePrefab(check);
		StoreController store = new GameObject("Store Controller").AddComponent<StoreController>();
		store.store = new GameObject("Shelf");
		store.disparador = new GameObject("Thrower");
		store.bulletPrefab = crumb;
		store.salirButton = new Texture { name = "Salir" };
		store.okAudioClip = Scenes.Clip("Ok");
		store.errorAudioClip = Scenes.Clip("Error");
		// Setting showOnce to false lets the exit reminder open again each time it is due.
		store.StoreExitRequirements = Ticket("Lleva 7 productos");
		store.StoreExitRequirements.showOnce = false;
		store.sceneManager = new GameObject("Store Exit").AddComponent<SceneManager>();
		store.sceneManager.nextLevelName = "Cocina";
		Card(-5, 3, check, 8).answer = new[] { 4 };
		Card(0, 4, check, 10, 4);
		StoreProductWindow counter = Window<StoreProductWindow>("Mostrador", GUIWindow.Types.Message, Item(ContentItem.Types.TextInput),
			Item(ContentItem.Types.TextInput), Item(ContentItem.Types.Label), Item(ContentItem.Types.Space), Item(ContentItem.Types.Space));
		Shelved(counter.gameObject, 5);
		counter.id = 5;
		counter.checkPrefab = check;
		counter.itemValues = new[] { 5, 4 };
		counter.evaluateInputs = false;
		counter.questionParameters.crumbleValue = 2;
		new GameObject("Alerta Tienda").AddComponent<AlertaTienda>().CobroTienda = Ticket("Te cobramos 30 migajas");
	}

	static void Shelved(GameObject go, float x)
	{
		// At height 4 and depth 15, the 3 by 8 by 2 trigger covers y 0 to 8 and z 14 to 16, ahead
		// of the camera at the origin.
		go.transform.position = new Vector3(x, 4, 15);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(3, 8, 2);
		box.isTrigger = true;
	}

	static StoreProduct Card(float x, int id, GameObject check, params int[] itemCount)
	{
		StoreProduct card = new GameObject("Card " + id).AddComponent<StoreProduct>();
		Shelved(card.gameObject, x);
		card.id = id;
		// The texture carries the card's name, so Host.Shows("Card 3") finds the open card by it.
		card.card = new Texture { name = "Card " + id };
		card.checkPrefab = check;
		card.itemCount = itemCount;
		return card;
	}

	static void Throw(KeyCode aim = KeyCode.None)
	{
		// KeyCode.None holds no aim, so the throw goes straight ahead; the 0.8 s wait lets the
		// crumb fly before the card is checked.
		Host.Hold(aim);
		Host.Seconds(0.4f);
		Host.Release(aim);
		Host.Press(KeyCode.Space);
		Host.Seconds(0.8f);
	}

	static void Answer(string text)
	{
		Host.Type(text);
		Host.Frames(1);
		Host.Press(KeyCode.Return);
		Host.Frames(2);
	}

	[Fact]
	public void StoreOpensAtThirtyChargesOnEntryAndARightAnswerOnAHitCardGivesTheProduct()
	{
		Roach roach = Level();
		TiendaAlerta alerta = null;
		Host.Build(() =>
		{
			alerta = new GameObject("Tienda Alerta").AddComponent<TiendaAlerta>();
			alerta.NotEnoughCrumblesAlert = Ticket("Necesitas 30 migajas", GUIWindow.Types.Alert);
			alerta.EnoughCrumblesAlert = new GameObject("Tienda abierta");
			alerta.StoreDoor = Trigger("Puerta", 3);
			alerta.StoreDoor.AddComponent<EntroTienda>();
		});
		Assert.Equal(29, WalkWith(roach, 29));
		Assert.True(alerta.NotEnoughCrumblesAlert.enabled);
		Assert.False(alerta.StoreDoor.activeSelf || alerta.EnoughCrumblesAlert.activeSelf);
		// With 30 crumbs the walk ends with none, so all 30 are charged, and 89 is 119 less those
		// 30.
		Assert.Equal(0, WalkWith(roach, 30));
		Assert.Equal(89, Stats.gameProgress.maxCrunbles);
		Assert.True(alerta.StoreDoor.activeSelf);
		Host.Seconds(3);
		Assert.False(alerta.StoreDoor.activeSelf);

		Host.RegisterScene("Tienda", Store);
		Application.LoadLevel("Tienda");
		Host.Seconds(0.5f);
		Assert.True(Host.Shows("Te cobramos 30 migajas"));
		Host.Press(KeyCode.Space);
		Host.Seconds(0.5f);
		Throw(KeyCode.LeftArrow);
		Assert.True(Host.Shows("Card 3"));
		// Card 3 holds packs of 8 and wants 4, since 4 × 8 = 32; 3 × 8 = 24 misses.
		Answer("3");
		Assert.Contains("Error", Host.Sounds);
		Answer("\b4");
		Assert.Contains("Ok", Host.Sounds);
		Assert.True(Stats.TakenStoreProductState(3));
		// Return again before the card closes adds nothing.
		Host.Press(KeyCode.Return);
		Host.Frames(1);
		// Only one check child sits under the card, so the extra Return placed none.
		Assert.Equal(1, GameObject.Find("Card 3").transform.childCount);
		Host.Seconds(1.5f);
		Assert.False(Host.Shows("Card 3"));

		Application.LoadLevel("Tienda");
		Host.Seconds(0.5f);
		// The charge ticket does not come back on a second visit, and the taken card keeps its
		// check.
		Assert.False(Host.Shows("Te cobramos 30 migajas"));
		Assert.Equal(1, GameObject.Find("Card 3").transform.childCount);
	}

	[Fact]
	public void TwoItemCardsTakeAnyPairTotallingThirtyTwoAndCountersSumQuantityTimesValue()
	{
		TiendaAlerta.FirstTimeInStore = false;
		Host.Build(Store);
		Throw();
		Answer("1");
		// One pack of 10 shows 10 and is wrong; 2 packs of 10 and then 3 of 4 give 2 × 10 + 3 × 4
		// = 32.
		Assert.True(Host.Shows("10"));
		Assert.Contains("Error", Host.Sounds);
		Assert.False(Stats.TakenStoreProductState(4));
		Host.Type("\b2");
		Host.Frames(1);
		Host.Focus("TextField1");
		Answer("3");
		Assert.True(Host.Shows("32"));
		Assert.True(Stats.TakenStoreProductState(4));
		Host.Seconds(1.5f);

		Throw(KeyCode.RightArrow);
		Host.Type("4");
		Host.Frames(1);
		Host.Focus("TextInput1");
		Answer("2");
		// At the counter, 4 × 5 + 2 × 4 = 28 is wrong and 4 × 5 + 3 × 4 = 32 is right.
		Assert.True(Host.Shows("28"));
		Assert.Contains("Wrong Beep", Host.Sounds);
		Answer("\b3");
		Assert.True(Host.Shows("32"));
		Assert.Contains("OK Beep", Host.Sounds);
		Assert.True(Stats.TakenStoreProductState(5));
		Host.Press(KeyCode.Return);
		Host.Frames(1);
		// The crumbs equal the counter's crumbleValue of 2, and the extra Return added none.
		Assert.Equal(2, Stats.crumbles);
		Host.Seconds(1.5f);

		// A click too short to throw puts the crosshair high up; Space throws there, at a card
		// taken, once, as soon as it shows.
		StoreProduct high = null;
		Host.Build(() =>
		{
			GameObject check = new GameObject("Check");
			Host.MakePrefab(check);
			high = Card(0, 6, check, 8);
			// At height 14 its trigger covers y 10 to 18, above the other cards.
			high.transform.position = new Vector3(0, 14, 15);
			high.grabOnce = true;
		});
		Host.MouseMove(new Vector2(512, 700));
		Host.MouseClick(0);
		Host.Frames(2);
		Throw();
		Assert.True(Host.Shows("Card 6"));
		Assert.Equal(1, high.transform.childCount);
	}

	[Fact]
	public void StoreRemindsEveryFiftySecondsUntilSevenProductsThenShowsTheExitAndTheLockHidesFromThree()
	{
		TiendaAlerta.FirstTimeInStore = false;
		Host.Build(Store);
		Host.Seconds(50.5f);
		Assert.True(Host.Shows("Lleva 7 productos"));
		Host.Press(KeyCode.Space);
		Host.Seconds(50.5f);
		Assert.True(Host.Shows("Lleva 7 productos"));
		Host.Press(KeyCode.Space);
		Host.Seconds(0.5f);

		// One lock is placed when two products are taken, another at three.
		StoreProductLock[] locks = new StoreProductLock[2];
		for (int id = 0; id < 7; id++)
		{
			Stats.SetTakenStoreProductState(id, true);
			if (id == 1 || id == 2)
			{
				Host.Build(() => locks[id - 1] = new GameObject("Candado").AddComponent<StoreProductLock>());
			}
		}
		Assert.True(locks[0].gameObject.activeSelf);
		Assert.False(locks[1].gameObject.activeSelf);
		// With all seven taken, another 50 s brings no reminder, and Salir loads level 3 within
		// 1.1 s.
		Host.Seconds(50);
		Assert.False(Host.Shows("Lleva 7 productos"));
		Host.Click("Salir");
		Host.Seconds(1.1f);
		Assert.Equal(3, Application.loadedLevel);
	}
}
