// The start plays Unity's part, which cannot run here: this file builds what the game's Unity scene, its prefabs
// and its model files hold (objects, components and the links between them), and nothing that the game's code holds.
using System;
using UnityEngine;

namespace Host
{
	public static class Scene
	{
		/// <summary>
		/// Bone names from the outermost down; Model nests each bone under the one before it.
		/// </summary>
		static readonly string[] bones = { "Bn_Head01", "Bn_Chest01", "Bn_L_Shild01", "Bn_R_Shild01", "Bn_Neck01", "Bn_R_Sternoh01", "Bn_L_Sternoh01",
			"Bn_L_Arm_A01", "Bn_R_Arm_A01", "Bn_SpB01", "Bn_SpC01", "Bn_Hip01", "Bn_Mouth01" };
		/// <summary>
		/// Model adds one empty child per name, in this order, as VisualEuipment.BodyParts.
		/// </summary>
		static readonly string[] bodyParts = { "Head", "Body", "LHand", "RHand", "LForearm", "RForearm", "LShoulder", "RShoulder", "LLeg", "RLeg", "Feet" };

		static T Add<T>(GameObject go) where T : Component, new()
		{
			return go.AddComponent<T>();
		}

		/// <summary>
		/// Makes a named empty object and parents it in one step.
		/// </summary>
		static GameObject Child(string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent;
			return go;
		}

		// The fighter's model: a blank placeholder with its body parts, the item meshes named after the items' visuals
		// (from the loaded item data), and the bones that its idle animation poses and BodyCustom scales.
		static GameObject Model(string name, Transform parent)
		{
			GameObject model = new GameObject(name);
			if (parent != null) model.transform.parent = parent;
			// The model and its HeadMesh child get the default material names; the arrays below
			// hold BodyNaked_0 to BodyNaked_4 and Head_0 to Head_4.
			Add<Renderer>(model).sharedMaterial.name = "BodyNaked_Def";
			Add<Renderer>(Child("HeadMesh", model.transform)).sharedMaterial.name = "Head_Def";
			VisualEuipment visual = Add<VisualEuipment>(model);
			visual.BodyMaterials = new Material[5];
			visual.HeadMaterials = new Material[5];
			for (int i = 0; i < 5; i++)
			{
				visual.BodyMaterials[i] = new Material { name = "BodyNaked_" + i };
				visual.HeadMaterials[i] = new Material { name = "Head_" + i };
			}
			GameObject[] parts = new GameObject[bodyParts.Length];
			for (int i = 0; i < parts.Length; i++) parts[i] = Child(bodyParts[i], model.transform);
			visual.BodyParts = parts;
			// Probes ids 0 to 99, so the item data must already be loaded; unknown ids and items
			// whose visual path is none are skipped.
			for (int id = 0; id < 100; id++)
			{
				ItemTemplate item = VirtualItemDB.GetItem(id);
				if (item == null || item.VisualObjectPath == "none") continue;
				// Named as the visual path followed by the body part text in brackets, e.g. path
				// Helm with text Head gives Helm(Head).
				GameObject mesh = Child(item.VisualObjectPath + "(" + ItemTemplate.ItemBodypart.UnConverter(item.Bodypart) + ")", model.transform);
				Add<Renderer>(mesh);
				mesh.SetActive(false);
				visual.EquipmentList.Add(mesh);
			}
			Transform bone = model.transform;
			// Each bone becomes the child of the previous one, giving a single chain from
			// Bn_Head01 under the model down to Bn_Mouth01.
			foreach (string b in bones) bone = Child(b, bone).transform;
			Add<Animation>(model);
			Add<BodyCustom>(model);
			// The BattleScene on the model doubles as the visual's animation control.
			visual.AnimationControl = Add<BattleScene>(model);
			return model;
		}

		public static void Build()
		{
			// Loaded first because both Model calls read the item templates.
			VirtualItemDB.LoadItemDB();
			// The flag stays up only while the player model and hex tile are built and registered.
			Engine.BuildingAssets = true;
			GameObject intro = new GameObject("Intro");
			Intro introScript = Add<Intro>(intro);
			introScript.ComixPages = new GameObject[3];
			introScript.Texts = new TextMesh[3];
			for (int i = 0; i < 3; i++)
			{
				introScript.ComixPages[i] = Child("Page" + (i + 1), intro.transform);
				// Only the first page starts active; each page's Text child holds the TextMesh at
				// the same index of Texts.
				introScript.ComixPages[i].SetActive(i == 0);
				introScript.Texts[i] = Add<TextMesh>(Child("Text", introScript.ComixPages[i].transform));
			}
			GameObject ending = new GameObject("Ending");
			Add<Ending>(ending);
			GameObject player = Model("Player", null);
			Add<AudioSource>(player);
			// The player model is registered under this resource path, not linked to any scene
			// component.
			Resources.Register("Characters/0SecondChar/Player", player);
			GameObject hex = new GameObject("HexNew");
			Add<Renderer>(hex);
			Resources.Register("Enveroment/HexNew", hex);
			Engine.BuildingAssets = false;

			// Each level load makes an object named after the room, and CurrentScene's Awake reads
			// the map mask of that name.
			Application.LevelLoader = room => Add<CurrentScene>(new GameObject(room));

			GameObject sounds = new GameObject("Sounds");
			Sounds soundsScript = Add<Sounds>(sounds);
			soundsScript.Source = Add<AudioSource>(sounds);
			soundsScript.SourceSounds = Add<AudioSource>(sounds);
			soundsScript.Music = new AudioClip[] { new AudioClip { name = "battle" }, new AudioClip { name = "town" } };
			Add<MusicOn>(sounds);

			GameObject rig = new GameObject("CameraCenter");
			GameObject mainCamera = Child("Main Camera", rig.transform);
			// Camera.main finds the camera by this tag, and DamageNumbers projects through
			// Camera.main.
			mainCamera.tag = "MainCamera";
			Camera camera = Add<Camera>(mainCamera);
			Add<Mouse>(mainCamera);
			Add<HexCursor>(mainCamera).Camera0 = camera;
			MouseMove mouseMove = Add<MouseMove>(rig);
			mouseMove.CameraTransform = mainCamera.transform;
			// A second camera outside the rig; StartGame receives both.
			GameObject dollCamera = new GameObject("Camera2");
			Camera camera2 = Add<Camera>(dollCamera);

			GameObject startGame = new GameObject("StartGame");
			StartGame start = Add<StartGame>(startGame);
			start.Intro = intro;
			start.EndingObj = ending;
			start.Camera1 = camera;
			start.Camera2 = camera2;

			Add<GuiInterface>(new GameObject("GuiInterface"));

			GameObject dressingRoom = new GameObject("DressingRoom");
			// The doll is built by Model like the player, so Lobby takes its VisualEuipment and
			// BodyCustom from it.
			GameObject doll = Model("Doll", dressingRoom.transform);
			Add<MouseRotate>(doll).Limit = new Rect(0.3f, 0.1f, 0.7f, 0.9f);
			GameObject battleControls = new GameObject("BattleControls");
			battleControls.SetActive(false);
			GameObject lobbyObject = new GameObject("Lobby");
			Lobby lobby = Add<Lobby>(lobbyObject);
			lobby.Doll = doll.GetComponent<VisualEuipment>();
			lobby.bodyCustom = doll.GetComponent<BodyCustom>();
			lobby.CameraCenter = rig.transform;
			lobby.BattleControls = battleControls;
			lobby.DressingRoom = dressingRoom;
		}
	}
}
