/*
 * Checks the promotion scripts against a fresh copy of the sample folder, served by the server's
 * replacement. Each test steps the game with console commands and then reads the images, the
 * stored links and the printed "open" lines. The tests cover the random icon, the more-games link,
 * the banner's fade-in and store link, and the banner's reuse of a held image. They also check
 * that the banner and the icons remove themselves when the list or the image is missing.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class promo {
	[Fact]
	public void the_icons_show_a_random_game_that_a_tap_opens() {
		var o = play.start();
		// After one frame the icon's image is still switched off, because nothing has been loaded
		// into it yet.
		play.run("wait 0.02");
		Assert.False(play.image("icon").enabled);
		play.run("wait 1.5", "tap icon");
		var link = PlayerPrefs.GetString("crosspromourlALTEVIA");
		// The game's name is the part of the stored link after its last dot; for example,
		// "...com.example.one" gives "one".
		var game = link.Substring(link.LastIndexOf('.') + 1);
		Assert.Equal($"http://crosspromo.example/android/icons/{game}.png", play.image("icon").texture.name);
		Assert.True(play.image("icon").enabled);
		Assert.Same(play.image("icon").texture, play.image("icon2").texture);
		Assert.Contains("open market://details?id=com.example." + game, o.ToString());
	}

	[Fact]
	public void more_games_opens_the_stored_link() {
		var o = play.start();
		play.run("wait 0.1", "tap moregames");
		Assert.Contains("open market://search?q=pub:Example", o.ToString());
	}

	[Fact]
	public void the_banner_fades_in_opens_the_store_and_stays_in_its_level() {
		var o = play.start();
		play.run("wait 0.02");
		Assert.Equal(0, play.image("banner").color.a);
		play.run("wait 0.1", "tap banner");
		Assert.Equal(1, play.image("banner").color.a);
		Assert.Equal("http://crosspromo.example/android/icon", play.image("banner").texture.name);
		Assert.Contains("open market://details?id=com.example.one", o.ToString());
		// imagex is static and play.start sets it to null, so the test keeps it here and puts it
		// back after the restart below.
		var image = crosspromotion.imagex;
		// Choosing Menu while paused switches the banner off; loading "Environment" again switches
		// it back on.
		play.run("pause", "click Menu", "wait 0.02");
		Assert.False(play.image("banner").enabled);
		Application.LoadLevel("Environment");
		play.run("wait 0.02");
		Assert.True(play.image("banner").enabled);
		play.start();
		crosspromotion.imagex = image;
		// With the image file gone, the banner can only show the image it held before.
		File.Delete(play.dir + "/android/icon");
		play.run("wait 0.1");
		Assert.Same(image, play.image("banner").texture);
	}

	[Fact]
	public void a_banner_without_image_removes_itself() {
		play.start();
		File.Delete(play.dir + "/android/icon");
		play.run("wait 0.1");
		Assert.Null(GameObject.Find("banner"));
		Assert.Contains("Distance: 100 meters", play.drawn);
	}

	[Theory]
	[InlineData(null)]
	[InlineData("")]
	[InlineData("more;store;http://crosspromo.example/none.png")]
	public void icons_without_list_or_image_remove_themselves(string list) {
		play.start();
		var index = play.dir + "/android/icondata/index";
		// The cases are a missing list, an empty list, and a list whose image does not exist on
		// the server.
		if (list == null) File.Delete(index);
		else File.WriteAllText(index, list);
		// The first icon, the one that loads at start, is gone within 1 s, while the second one
		// only goes after another 10 s.
		play.run("wait 1");
		Assert.Null(GameObject.Find("icon"));
		Assert.NotNull(GameObject.Find("icon2"));
		play.run("wait 10");
		Assert.Null(GameObject.Find("icon2"));
	}
}
