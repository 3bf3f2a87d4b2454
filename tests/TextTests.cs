/*
 * Runs the Text script, and Scr_Text2 with it, through the Player on a copy of the grammar.txt
 * beside the program. Each frame gets key names and the tests match what the screen shows. The
 * screen shows two rules. Story stores the hero variable, and Journey reuses it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Text and Scr_Text2 as the player joins them, on the shipped grammar.txt
public class TextTests
{
	/// <summary>
	/// The backreference \1 requires Journey to name the same hero that Story stored in the same
	/// frame.
	/// </summary>
	const string display=@"^Story : hero= '(\w+)' .+\n\nJourney : \1 .+ forest .+$";
	
	static Player Play(params string[] scripts)
	{
		// The folder must be ready before the Player is built, since the constructor runs Awake
		// and Start, which read it.
		GrammarTests.DataFolder("grammar.txt",File.ReadAllText(AppContext.BaseDirectory + "/grammar.txt"));
		return new Player(scripts.Length>0 ? scripts : new[] {"Text"});
	}
	
	static string Screen(Player player)
	{
		return player.gameObject.GetComponent<GUIText>().text;
	}
	
	[Fact]
	public void StartShowsTheFirstTwoRules()
	{
		Assert.Matches(display,Screen(Play()));
	}
	
	[Fact]
	public void SpaceShowsNewProductions()
	{
		Player player=Play();
		// P first puts other text on the screen, so a match after Space shows that Space redrew
		// the productions.
		player.Frame("P");
		Assert.Matches(display,player.Frame("Space"));
	}
	
	[Fact]
	public void SGivesTheSameProductionsAgain()
	{
		Player player=Play();
		// After S, the three productions that follow must repeat once S is pressed again.
		Assert.Equal("Injected seed : 999999999",player.Frame("S"));
		string first=player.Frame("Space") + player.Frame("Space") + player.Frame("Space");
		player.Frame("S");
		Assert.Equal(first,player.Frame("Space") + player.Frame("Space") + player.Frame("Space"));
	}
	
	[Fact]
	public void ArrowsChangeTheRulesWrappingRound()
	{
		Player player=Play();
		// UpArrow and DownArrow move the first rule. UpArrow from Story wraps round to Name.
		Assert.StartsWith("Rule is now 'Name'\n\nJourney : ",player.Frame("UpArrow"));
		Assert.StartsWith("Rule is now 'Story'\n\n",player.Frame("DownArrow"));
		// LeftArrow and RightArrow move the second rule: from Journey to Story, then wrapping
		// round to Name.
		Assert.Matches(@"^Story : .+\n\nRule is now 'Story'$",player.Frame("LeftArrow"));
		Assert.EndsWith("\n\nRule is now 'Name'",player.Frame("LeftArrow"));
		Assert.EndsWith("\n\nRule is now 'Story'",player.Frame("RightArrow"));
	}
	
	[Fact]
	public void ReturnReloadsTheGrammar()
	{
		Player player=Play();
		player.Frame("DownArrow");
		player.Frame("DownArrow");
		File.WriteAllText(Application.dataPath + "/grammar.txt","One\n\tuno\n");
		// After the reload, both shown rules are One, although two DownArrows had moved the first
		// rule on.
		Assert.Equal("New grammar loaded. 1 rules defined",player.Frame("Return"));
		Assert.Equal("One : uno\n\nOne : uno",player.Frame("Space"));
		
		File.Delete(Application.dataPath + "/grammar.txt");
		// A missing file leaves the loaded grammar in use, as the next Space shows.
		Assert.Equal("grammar.txt has not been found",player.Frame("Return"));
		Assert.Equal("One : uno\n\nOne : uno",player.Frame("Space"));
	}
	
	[Fact]
	public void TWritesTheTestFiles()
	{
		Player player=Play();
		Assert.Equal("Tests performed. See the created files.",player.Frame("T"));
		Assert.Contains("Checking Forest",File.ReadAllText(Application.dataPath + "/GrammarLog.txt"));
		string[] tests=File.ReadAllLines(Application.dataPath + "/Test_Story.txt");
		// T writes 100 productions of Story, each starting with the stored hero.
		Assert.Equal(100,tests.Length);
		Assert.All(tests,line => Assert.StartsWith("hero= '",line));
		Assert.StartsWith("Story\n\t*hero#Name sets out",File.ReadAllText(Application.dataPath + "/GrammarPrint.txt"));
	}
	
	[Fact]
	public void CVAndRClearShowAndResetTheVariables()
	{
		Player player=Play();
		Assert.Matches(@"^Defined variables :\nhero:'\w+'\n$",player.Frame("V"));
		Assert.Equal("Cleared Variables",player.Frame("C"));
		Assert.Equal("Defined variables :\n",player.Frame("V"));
		// R runs the first rule again, which defines hero once more.
		Assert.Matches(@"^Reset variables \(first rule in grammar\) :\nhero:'\w+'\n$",player.Frame("R"));
	}
	
	[Fact]
	public void PAndOShowTheTwoRules()
	{
		Player player=Play();
		Assert.Equal("Rule 'Story' description :\n*hero#Name sets out from the village.\n*hero#Name leaves home at dawn.\n",player.Frame("P"));
		Assert.StartsWith("Rule 'Journey' description :\n&hero walks",player.Frame("O"));
	}
	
	[Fact]
	public void ScrText2SpaceShowsAForest()
	{
		Player player=Play("Text","Scr_Text2");
		// Scr_Text2 is called after Text in each frame, so the screen holds its forest line.
		Assert.Matches(@"^(dark forest where \w+ watch|old forest full of \w+)$",player.Frame("Space"));
	}
}
