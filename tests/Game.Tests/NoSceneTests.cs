/*
 * Builds objects in code instead of loading a scene. It checks a language popup list and a
 * SelectedEffectCollection whose three effect prefabs are made here, and steps time with wait
 * commands.
 */
using UnityEngine;
using Xunit;

public class NoSceneTests : Play
{
	[Fact]
	public void LanguageSelectionListsTheLanguagesAndSetsTheChosenOne()
	{
		// Set only across the wait in which the list is filled, then cleared so the static value
		// does not reach later tests.
		Localization.knownLanguages = new string[] { "English", "Korean" };
		GameObject go = new GameObject("Language");
		UIPopupList list = go.AddComponent<UIPopupList>();
		go.AddComponent<LanguageSelection>();
		run("wait 0.1");
		Localization.knownLanguages = null;
		Assert.Equal(new string[] { "English", "Korean" }, list.items);
		Assert.Equal("English", list.value);
		list.value = "Korean";
		Assert.Equal("Korean", Localization.language);
	}

	/// <summary>
	/// Each prefab has a sprite and half-second scale and alpha tweens, paired with the given
	/// number.
	/// </summary>
	static SelectedEffectCollection.EffectObject effect(string name, int number)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<UISprite>();
		go.AddComponent<TweenScale>().duration = 0.5f;
		go.AddComponent<TweenAlpha>().duration = 0.5f;
		SelectedEffectCollection.EffectObject e = new SelectedEffectCollection.EffectObject();
		e.effect = Engine.MakePrefab(go);
		e.number = number;
		return e;
	}

	SelectedEffectCollection collection()
	{
		SelectedEffectCollection c = new GameObject("Effects").AddComponent<SelectedEffectCollection>();
		c.container = new GameObject("Container");
		c.effects.Add(effect("selected", 0));
		c.effects.Add(effect("flash", 0));
		c.effects.Add(effect("notification", 3));
		// The wait lets the collection fill its container, one child per effect.
		run("wait 0.1");
		return c;
	}

	static Transform child(SelectedEffectCollection c, int i) { return c.container.transform.GetChild(i); }

	[Fact]
	public void PlayNotificationShowsTheBannersThenHidesThem()
	{
		SelectedEffectCollection c = collection();
		Assert.Equal(3, c.container.transform.childCount);
		Assert.False(child(c, 0).gameObject.activeSelf);
		Assert.Equal(9, child(c, 1).GetComponent<UISprite>().depth);
		// Combo 4 sets the banner sprite. The first child shows at once, the banner only after 0.6
		// s, and all three are hidden a second later.
		c.playNotification(4);
		Assert.Equal("bg_title_combo_4", child(c, 2).GetComponent<UISprite>().spriteName);
		Assert.True(child(c, 0).gameObject.activeSelf);
		Assert.False(child(c, 2).gameObject.activeSelf);
		run("wait 0.6");
		Assert.True(child(c, 2).gameObject.activeSelf);
		run("wait 1");
		for (int i = 0; i < 3; i++) Assert.False(child(c, i).gameObject.activeSelf);
	}

	/// <summary>
	/// Unmerged with activity 1 adds two children (5); merged or activity 0 adds one (4). The last
	/// one is tinted (255,128,128) for activity 0, and all extras are gone after 0.6 s.
	/// </summary>
	[Theory]
	[InlineData(false, 1, 5)]
	[InlineData(true, 1, 4)]
	[InlineData(false, 0, 4)]
	public void PlayAtPosShowsItsEffectsThenDestroysThem(bool merged, int activity, int children)
	{
		SelectedEffectCollection c = collection();
		c.setData(5, 5);
		c.playAtPos(new Vector3(10, 20), merged, activity);
		Assert.Equal(children, c.container.transform.childCount);
		Transform last = child(c, children - 1);
		Assert.Equal(new Vector3(10, 20), last.localPosition);
		Assert.Equal(activity == 0 ? (Color)new Color32(255, 128, 128, 255) : Color.white, last.GetComponent<UISprite>().color);
		run("wait 0.6");
		Assert.Equal(3, c.container.transform.childCount);
	}
}
