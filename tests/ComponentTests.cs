/*
 * Builds a fresh scene for each test, with a main camera that carries the Mouse component, and
 * drives one component at a time through engine frames, queued input and the host's pick, type and
 * key calls. NewScene resets all static state first, so no test sees what another left behind.
 * Drag and Field are shared setup steps, and each test asserts what the components have set after
 * one or more Engine.Frame calls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Each scene component on an object of its own, in a scene that the test makes.
public class ComponentTests
{
	static GameObject camera;

	static void NewScene()
	{
		// Statics are reset before the engine. Game.ResetStatics also sets the platform to
		// WindowsPlayer, so a test that needs another platform must set it after this call.
		Game.ResetStatics();
		Engine.Reset();
		camera = new GameObject("Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Mouse>();
	}

	/// <summary>
	/// Press, move and release each get their own frame. The component sees the button go down at
	/// from, sees the pointer at to while the button is held, and sees the release last, still at
	/// to.
	/// </summary>
	static void Drag(Vector2 from, Vector2 to, KeyCode button = KeyCode.Mouse0)
	{
		Input.GuiMouse = from;
		Input.QueueDown(button);
		Engine.Frame();
		Input.GuiMouse = to;
		Engine.Frame();
		Input.QueueUp(button);
		Engine.Frame();
	}

	/// <summary>
	/// The field accepts only characters from "abc123", up to five of them, and password masks what
	/// it shows. The test below expects an uppercase "A" to get through this filter as well.
	/// </summary>
	static TextField Field(string name, bool password)
	{
		TextField field = new GameObject(name).AddComponent<TextField>();
		field.text = new GameObject("Text").AddComponent<TextMesh>();
		field.allowedCharacters = "abc123";
		field.characterLimit = 5;
		field.password = password;
		return field;
	}

	[Fact]
	public void MouseNamesTheClickedObjectWhichTogglesObjectsAndFocusesTextFields()
	{
		NewScene();
		// Set after NewScene, because ResetStatics inside it sets WindowsPlayer.
		Application.platform = RuntimePlatform.LinuxPlayer;
		GameObject a = new GameObject("A"), b = new GameObject("B");
		b.SetActive(false);
		// The toggle flips every listed object: a starts active and b inactive, and one pick is
		// expected to swap them.
		new GameObject("Toggle").AddComponent<UniversalEneblerDisabler>().objs = new[] { a, b };
		TextField name = Field("Name", false), pass = Field("Pass", true);
		Engine.Frame();

		Host.Program.Pick("Toggle");
		Assert.Equal("Toggle", Mouse.downObjName);
		Assert.Equal("Toggle", Mouse.trueUpObjName);
		Assert.False(a.activeSelf);
		Assert.True(b.activeSelf);
		Engine.Frame();
		// The up-object name lasts one frame only, and after that it reads back as the text
		// "null".
		Assert.Equal("null", Mouse.trueUpObjName);

		Host.Program.Pick("Pass");
		Host.Program.Type("ab");
		Assert.Equal("ab", pass.oldText);
		// Two masked characters followed by "_", the cursor at the end.
		Assert.Equal("**_", pass.text.text);
		// Tab moves focus from Pass to Name. Of the six characters typed next, the five-character
		// limit drops the trailing "3".
		Host.Program.Key(KeyCode.Tab);
		Host.Program.Type("Ac1cb3");
		Assert.Equal("Ac1cb", name.oldText);
		// Trace: the text is "Ac1cb" with the cursor at 5. Two lefts move the cursor to 3,
		// Backspace removes "1" (giving "Accb" with the cursor at 2), and Delete removes the "c"
		// after the cursor, leaving "Acb" with the cursor at 2.
		Host.Program.Key(KeyCode.LeftArrow);
		Host.Program.Key(KeyCode.LeftArrow);
		Host.Program.Key(KeyCode.Backspace);
		Host.Program.Key(KeyCode.Delete);
		Assert.Equal("Acb", name.oldText);
		// Tags are stripped before the comparison, so only the visible text is checked, with the
		// "_" cursor at index 2.
		Assert.Equal("Ac_b", System.Text.RegularExpressions.Regex.Replace(name.text.text, "<[^>]*>", ""));
		Host.Program.Key(KeyCode.RightArrow);
		// Once Tab has left the field, the shown text is expected to lose its cursor mark.
		Host.Program.Key(KeyCode.Tab);
		Assert.Equal("Acb", name.text.text);
	}

	[Fact]
	public void CameraRigZoomsAndTurnsAndObjectsTurnHideAndHoldTheirAngle()
	{
		NewScene();
		GameObject rig = new GameObject("Rig");
		GameObject eye = new GameObject("Eye");
		eye.transform.parent = rig.transform;
		rig.AddComponent<MouseMove>().CameraTransform = eye.transform;
		GameObject doll = new GameObject("Doll");
		// The Limit rect decides which drags turn the doll. Of the two drags below, one starts at
		// (960,540) and one at (100,100), and only the first turns it.
		doll.AddComponent<MouseRotate>().Limit = new Rect(0.25f, 0.25f, 0.75f, 0.75f);
		GameObject parent = new GameObject("Parent");
		parent.transform.eulerAngles = new Vector3(0, 90, 0);
		GameObject flag = new GameObject("Flag");
		flag.transform.parent = parent.transform;
		// The parent is turned 90 degrees about y and locRot is 30, so the flag's world y is
		// expected to be 30, not 120: its world angle holds against the parent's turn.
		flag.AddComponent<AntiRotate>().locRot = new Vector3(0, 30, 0);
		GameObject near = new GameObject("Near"), far = new GameObject("Far");
		near.AddComponent<Renderer>();
		far.AddComponent<Renderer>();
		near.AddComponent<AutoCameraHide>();
		far.AddComponent<AutoCameraHide>();
		// Measured from the main camera at (0,0,-10), Near is about 5.1 away and Far about 11.2.
		// Only Near is expected to be hidden.
		near.transform.position = new Vector3(1, 5, -10);
		far.transform.position = new Vector3(5, 0, 0);
		Engine.Frame();
		// Before any scroll, the eye starts at z -29 and the rig at a pitch of 55.
		Assert.Equal(-29, eye.transform.localPosition.z, 3);
		Assert.Equal(55, rig.transform.eulerAngles.x, 2);

		// A 0.5 scroll moves z by 11.5 to -17.5 and the pitch by 7.5 to 47.5. The scroll of 2
		// after it ends at -6 and 40, which is again only 11.5 and 7.5 further.
		Input.QueueScroll(0.5f);
		Engine.Frame();
		Assert.Equal(-17.5f, eye.transform.localPosition.z, 3);
		Assert.Equal(47.5f, rig.transform.eulerAngles.x, 2);
		Input.QueueScroll(2);
		Engine.Frame();
		Assert.Equal(-6, eye.transform.localPosition.z, 3);
		Assert.Equal(40, rig.transform.eulerAngles.x, 2);
		Assert.Equal(30, flag.transform.eulerAngles.y, 2);
		Assert.False(near.renderer.enabled);
		Assert.True(far.renderer.enabled);

		// A 60 px leftward drag from the centre turns the doll to y 60. The same drag started at
		// (100,100) leaves it there.
		Drag(new Vector2(960, 540), new Vector2(900, 540));
		Assert.Equal(60, doll.transform.eulerAngles.y, 2);
		Drag(new Vector2(100, 100), new Vector2(50, 100));
		Assert.Equal(60, doll.transform.eulerAngles.y, 2);

		// The right-button turn of the rig is checked only once an object named Lvl0 with
		// CurrentScene exists. A 20 px drag gives 20 degrees.
		new GameObject("Lvl0").AddComponent<CurrentScene>();
		Drag(new Vector2(960, 540), new Vector2(940, 540), KeyCode.Mouse1);
		Assert.Equal(20, rig.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void ModelsWearTheirItemsAndSkinsTakeTheirProportionsAndMusicPlays()
	{
		NewScene();
		// The item database is loaded before VisualEuipment.Set is called with item ids.
		VirtualItemDB.LoadItemDB();
		GameObject model = new GameObject("Model");
		model.AddComponent<Renderer>().sharedMaterial.name = "BodyNaked_Def";
		VisualEuipment visual = model.AddComponent<VisualEuipment>();
		visual.AnimationControl = model.AddComponent<BattleScene>();
		visual.BodyParts = new[] { "RHand", "Body", "Head" }.Select(n => { GameObject g = new GameObject(n); g.transform.parent = model.transform; return g; }).ToArray();
		// Each mesh name holds a number and, in brackets, a body part, and every mesh starts
		// hidden. The asserts below expect Set to show the entry whose number matches the id and
		// to hide that part.
		foreach (string mesh in new[] { "Weapon0(RHand)", "Weapon3(LRHand)", "Armor5(Body)" })
		{
			GameObject g = new GameObject(mesh);
			g.transform.parent = model.transform;
			g.SetActive(false);
			visual.EquipmentList.Add(g);
		}
		ItemSkin skin = visual.EquipmentList[2].AddComponent<ItemSkin>();
		visual.EquipmentList[2].AddComponent<Renderer>();
		skin.Skins = new[] { new Material { name = "plain" }, new Material { name = "dark" } };
		// Skin index 1 picks BodyMaterials[1], so after one frame the model's material is
		// "tanned".
		visual.SkinMaterialIndex = 1;
		visual.BodyMaterials = new[] { new Material(), new Material { name = "tanned" } };
		Transform bone = model.transform;
		// Thirteen bones, each a child of the one before, form a single chain under the model.
		foreach (string name in new[] { "Bn_Head01", "Bn_Chest01", "Bn_L_Shild01", "Bn_R_Shild01", "Bn_Neck01", "Bn_R_Sternoh01", "Bn_L_Sternoh01", "Bn_L_Arm_A01", "Bn_R_Arm_A01", "Bn_SpB01", "Bn_SpC01", "Bn_Hip01", "Bn_Mouth01" })
		{
			GameObject g = new GameObject(name);
			g.transform.parent = bone;
			bone = g.transform;
		}
		BodyCustom body = model.AddComponent<BodyCustom>();
		GameObject sounds = new GameObject("Sounds");
		Sounds soundsScript = sounds.AddComponent<Sounds>();
		soundsScript.Source = sounds.AddComponent<AudioSource>();
		soundsScript.SourceSounds = sounds.AddComponent<AudioSource>();
		soundsScript.Music = new[] { new AudioClip(), new AudioClip { name = "town" } };
		sounds.AddComponent<MusicOn>();
		Engine.Frame();
		Assert.Equal("tanned", model.renderer.material.name);

		// Ids 0 and 5 show Weapon0(RHand) and Armor5(Body) and hide the RHand and Body parts,
		// while Head stays visible.
		visual.Set(new[] { 0, 5 });
		Assert.True(visual.EquipmentList[0].activeSelf && visual.EquipmentList[2].activeSelf);
		Assert.False(visual.BodyParts[0].activeSelf || visual.BodyParts[1].activeSelf);
		Assert.True(visual.BodyParts[2].activeSelf);
		skin.SetSkin(1);
		Assert.Equal("dark", skin.renderer.material.name);
		// An index past the two skins is expected to leave the current skin on.
		skin.SetSkin(4);
		Assert.Equal("dark", skin.renderer.material.name);
		// Id 3 on its own sets the two-handed animation, shows Body again and keeps RHand hidden
		// for the LRHand weapon.
		visual.Set(new[] { 3 });
		Assert.Equal(BattleScene.AnimationTypes.TwoHandSword, visual.AnimationControl.AnimationType);
		Assert.True(visual.BodyParts[1].activeSelf);
		Assert.False(visual.BodyParts[0].activeSelf);

		// Seven scales: the first is expected on the model's own x scale, the second on bones[1].x
		// and the fifth on bones[10].y, checked after two frames.
		body.Set(new[] { 1.1f, 0.95f, 1f, 1f, 1.3f, 1f, 1f });
		Engine.Frame();
		Engine.Frame();
		Assert.Equal(1.1f, model.transform.localScale.x, 3);
		Assert.Equal(0.95f, body.bones[1].localScale.x, 3);
		Assert.Equal(1.3f, body.bones[10].localScale.y, 3);
		// Writing Scales directly and running a frame is expected to leave bones[1] at 0.95, so
		// only Set reshapes the bones.
		body.Scales = new[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f };
		Engine.Frame();
		Assert.Equal(0.95f, body.bones[1].localScale.x, 3);

		// After two frames, the source plays Music[1], the clip named "town".
		Host.Program.Frames(2);
		Assert.True(soundsScript.Source.isPlaying);
		Assert.Equal("town", soundsScript.Source.clip.name);
	}

	[Fact]
	public void PointerDialGivesTheBodyPartUnderTheDrag()
	{
		NewScene();
		GameObject dial = new GameObject("Dial");
		// The dial stays inactive while its fields are set. Activating it afterwards shows
		// enabledObjs and hides disabledObjs at once, before any frame.
		dial.SetActive(false);
		PointerControl pointer = dial.AddComponent<PointerControl>();
		pointer.bodyPartText = new GameObject("Text").AddComponent<TextMesh>();
		// Seven zone objects; the drags below light or clear individual ones.
		pointer.massActiveZone = Enumerable.Range(0, 7).Select(i => new GameObject("Zone" + i)).ToArray();
		GameObject shown = new GameObject("Shown"), hidden = new GameObject("Hidden");
		shown.SetActive(false);
		pointer.enabledObjs = new[] { shown };
		pointer.disabledObjs = new[] { hidden };
		dial.SetActive(true);
		Assert.True(shown.activeSelf);
		Assert.False(hidden.activeSelf);
		Engine.Frame();

		// Physics reports the dial as the object under the cursor for the drags below.
		Physics.ObjectUnderCursor = "Dial";
		// A 100 px drag to the right gives zone 149 and the text "149" plus a label, and lights
		// zone object 5. The 140 px upward drag after it gives a text starting with "0" and turns
		// object 5 off.
		Drag(new Vector2(960, 540), new Vector2(1060, 540));
		Assert.Equal(149, pointer.zone);
		Assert.Equal("149п. бок", pointer.bodyPartText.text);
		Assert.True(pointer.massActiveZone[5].activeSelf);
		Assert.False(pointer.massActiveZone[0].activeSelf);
		Drag(new Vector2(960, 540), new Vector2(960, 400));
		Assert.Equal("0голова", pointer.bodyPartText.text);
		Assert.False(pointer.massActiveZone[5].activeSelf);
	}
}
