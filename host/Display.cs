// The host's `screen` command: prints the whole screen at once from the scene's objects.
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Display
{
	/// <summary>
	/// Formats with at most two decimals and the invariant culture, so the decimal mark is always a
	/// dot; for example 0.5f gives "0.5", 1.234f gives "1.23" and 3f gives "3".
	/// </summary>
	static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);

	/// <summary>
	/// Compares only r, g and b, each exactly to 1, so alpha is ignored: (1, 1, 1, 0.5) counts as
	/// white, while 0.999 in any channel does not.
	/// </summary>
	static bool White(Color c) => c.r == 1 && c.g == 1 && c.b == 1;

	/// <summary>
	/// The nearest UIPanel up the parent chain decides, and the walk stops there, so a visible
	/// inner panel counts even under a hidden outer one; objects with no panel above them count as
	/// visible.
	/// </summary>
	static bool Visible(GameObject o)
	{
		for (var t = o.transform; t != null; t = t.parent)
		{
			var panel = t.GetComponent<UIPanel>();
			if (panel != null) return panel.visible;
		}
		return true;
	}

	public static void Print()
	{
		// Takes one snapshot, so every section below looks at the same set of objects.
		var objects = Engine.Objects.ToList();
		Engine.Say("--- screen ---");
		// Only panels whose visible flag is set are named, in the snapshot's order.
		Engine.Say("Panels: " + string.Join(", ", objects.Select(o => o.GetComponent<UIPanel>()).Where(p => p != null && p.visible).Select(p => p.name)));
		foreach (var o in objects.Where(Visible))
		{
			var label = o.GetComponent<UILabel>();
			var sprite = o.GetComponent<UISprite>();
			// A sprite is reported only while it is less than full, so a full meter bar prints
			// nothing.
			if (sprite != null && sprite.fillAmount < 1) Engine.Say("  " + o.name + ": filled " + F(sprite.fillAmount));
			// Empty labels are skipped, and a label's colour is printed only when it isn't white.
			if (label != null && label.text != "")
			{
				// A label whose parent carries a LeaderboardNode is a leaderboard cell; when that
				// row's background sprite isn't white, the line is marked as the player's own row.
				var row = o.transform.parent != null ? o.transform.parent.GetComponent<LeaderboardNode>() : null;
				Engine.Say("  " + o.name + ": " + label.text + (White(label.color) ? "" : " (" + label.color + ")") + (row != null && !White(row.backgroundSprite.color) ? "  <- you" : ""));
			}
		}
		// Each GUI text is printed on one line, with its newlines turned into spaces.
		foreach (var text in GUI.Texts) Engine.Say("  Text: " + text.Replace("\n", " "));
		// Only the camera named LevelCamera is described; without one, the camera and effects
		// lines are both left out.
		var camera = objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.name == "LevelCamera");
		if (camera != null)
		{
			Engine.Say("Camera: field of view " + F(camera.fieldOfView) + ", at " + camera.transform.position + ", turned " + F(camera.transform.rotation.roll));
			var effects = camera.GetComponents();
			// Lists the class names of the enabled ImageEffect components, then adds the fish-eye
			// strength when a Fisheye is present, whether it is enabled or not.
			Engine.Say("Effects: " + string.Join(", ", effects.OfType<ImageEffect>().Where(e => e.enabled).Select(e => e.GetType().Name))
				+ (camera.GetComponent<Fisheye>() is Fisheye f ? "; fish-eye " + F(f.strengthX) : ""));
		}
		var player = objects.FirstOrDefault(o => o.name == "Player");
		if (player != null)
		{
			// Relies on the Hitbox and Tilt children that Scene.Run puts under the player; the
			// hitbox size is the BoxCollider that PlayerBlockCollider's setup adds there.
			var hitbox = player.transform.FindChild("Hitbox").GetComponent<BoxCollider>().size;
			Engine.Say("Player: " + GameManager.currentPlane + " plane at " + player.transform.position + ", tilt "
				+ F(player.transform.FindChild("Tilt").localRotation.roll) + ", hitbox " + F(hitbox.x) + " x " + F(hitbox.y));
		}
		var page = objects.FirstOrDefault(o => o.name == "Content");
		// The game over content page, which GameOver places at x -1620, is reported only while its
		// panel counts as visible.
		if (page != null && Visible(page)) Engine.Say("Game over page at " + F(page.transform.localPosition.x));
		// Tunnel planes are recognised by their TextureAnimator; _Cutoff is the dissolve amount
		// that Scene sets to 1 when it builds them.
		foreach (var plane in objects.Where(o => o.GetComponent<TextureAnimator>() != null))
		{
			var m = plane.GetComponent<Renderer>().material;
			Engine.Say("Plane " + plane.name + ": " + m.name + ", dissolve " + F(m.GetFloat("_Cutoff")) + ", texture offset " + m.mainTextureOffset);
		}
		var lights = objects.Select(o => o.GetComponent<Light>()).Where(l => l != null);
		Engine.Say("Lights: " + string.Join(", ", lights.Select(l => l.name + " " + l.renderMode)) + "; fog " + RenderSettings.fogColor);
		// Contains("PickUp") matches both MultiplierPickUps and FinalMultiplierPickUp; only
		// objects whose world z is above -20 are listed.
		foreach (var o in objects.Where(o => (o.tag == "Blocks" || o.tag.Contains("PickUp") || o.tag == "SlowMo" || o.tag == "TutorialBlocks") && o.transform.position.z > -20))
			Engine.Say("Ahead: " + o.tag + " at " + o.transform.position);
		// Particle objects are counted by name; for example, three live PickupEffect copies print
		// as "PickupEffect x3".
		var fx = objects.Where(o => o.GetComponent<ParticleSystem>() != null).GroupBy(o => o.name).Select(g => g.Key + " x" + g.Count());
		Engine.Say("Particles: " + string.Join(", ", fx));
		Engine.Say("Score " + GameManager.score + ", multiplier " + GameManager.multiplier + ", meter " + F(GameManager.multiplierMeter)
			+ ", chain " + GameManager.scoreChain + ", time scale " + F(Time.timeScale));
		Engine.Say("--------------");
	}
}
