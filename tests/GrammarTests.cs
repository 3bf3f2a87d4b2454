/*
 * Tests of the grammar class. Each test writes a grammar file into a fresh temporary folder that
 * Application.dataPath points at, loads it, and checks the rule list, the productions and
 * variables, or the files the grammar writes back into that folder. Application.dataPath is a
 * static field that every test changes, so the tests are run one at a time.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Application.dataPath and the keys are shared by all tests
[assembly: CollectionBehavior(DisableTestParallelization=true)]

public class GrammarTests
{
	// Point Application.dataPath at a new folder of the test's own, holding one grammar file
	internal static void DataFolder(string fileName,string text)
	{
		// A new folder for each call keeps one test from reading another test's files, such as
		// GrammarLog.txt.
		Application.dataPath=Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Application.dataPath + "/" + fileName,text);
	}
	
	static Grammar Loaded(string text)
	{
		DataFolder("g.txt",text);
		Grammar grammar=new Grammar();
		Assert.True(grammar.Load("g.txt"));
		return grammar;
	}
	
	[Fact]
	public void LoadKeepsRulesInFileOrderAndTheOldGrammarWhenTheFileIsMissing()
	{
		// The assertions expect this: the comment line is skipped, and the space-indented line is
		// not added to B. Empty has no tab-indented lines, so it is not listed and reads as
		// undefined.
		Grammar grammar=Loaded("// comment\nB\n\tb one\n\tb two\n\n  skipped\nEmpty\nA\n\ta\n");
		Assert.Equal(new[] {"B","A"},grammar.GetList());
		Assert.Equal("b one\nb two\n",grammar.StringRule("B"));
		Assert.Equal("Empty has not been defined",grammar.StringRule("Empty"));
		
		// A failed load returns false and keeps the rules already loaded.
		Assert.False(grammar.Load("missing.txt"));
		Assert.Equal(new[] {"B","A"},grammar.GetList());
	}
	
	[Fact]
	public void PerformRuleReplacesRulesAndVariablesAndMarksWhatItCannot()
	{
		Grammar grammar=Loaded("Main\n\t*v#Name says #Greeting to &v\nName\n\tBob\nGreeting\n\thi\nMarkers\n\t#Nope &nope # & *u *w# *\nLoop\n\tx #Loop\n");
		// Loop calls itself, so it stops at a depth limit with the TOODEEP marker. Only the end is
		// checked, so the number of x's is not fixed here.
		Assert.EndsWith("x x TOODEEP_Loop",grammar.PerformRule("Loop"));
		// *v#Name stores Bob in v and prints "v= 'Bob'". The &v later in the same production reads
		// it back.
		Assert.Equal("v= 'Bob' says hi to Bob",grammar.PerformRule("Main"));
		// Bare # and & become RULE_NONAME and VAR_NONAME. *u without a rule stores UNDEFINED, *w#
		// stores RULE_NONAME, and a lone * uses VAR_NONAME as its name.
		Assert.Equal("UNDEFINED_Nope VARUNDEF_nope RULE_NONAME VAR_NONAME u= 'UNDEFINED' w= 'RULE_NONAME' VAR_NONAME= 'UNDEFINED'",grammar.PerformRule("Markers"));
		Assert.Equal("UNDEFINED_Gone",grammar.PerformRule("Gone"));
	}
	
	[Fact]
	public void TheSameSeedGivesTheSameProductions()
	{
		Grammar grammar=Loaded("R\n\ta\n\tb\n\tc\n\td\n");
		string[] first=new string[20],again=new string[20];
		grammar.seed=42;
		for (int i=0;i<20;i++) first[i]=grammar.PerformRule("R");
		// Setting the same seed again restarts the same sequence of choices among the four lines.
		grammar.seed=42;
		for (int i=0;i<20;i++) again[i]=grammar.PerformRule("R");
		Assert.Equal(first,again);
	}
	
	[Fact]
	public void SetVarOverwritesAndClearVariablesEmpties()
	{
		Grammar grammar=new Grammar();
		grammar.SetVar("a","1");
		grammar.SetVar("a","2");
		// Each variable is written as name:'value' and a newline. The second SetVar replaced the
		// first value rather than adding an entry.
		Assert.Equal("a:'2'\n",grammar.StringVariables());
		grammar.ClearVariables();
		Assert.Equal("",grammar.StringVariables());
	}
	
	[Fact]
	public void ADuplicateRuleKeepsTheFirst()
	{
		Grammar grammar=new Grammar();
		grammar.NewRule("R",new[] {"first"});
		grammar.NewRule("R",new[] {"second"});
		Assert.Equal("first",grammar.PerformRule("R"));
	}
	
	[Fact]
	public void CheckGrammarLogsUndefinedReferences()
	{
		Grammar grammar=Loaded("A\n\tx #B #Gone #\nB\n\ty\n");
		// A bare # is logged as a rule with an empty name, hence the two spaces. B is defined, so
		// it is not logged.
		grammar.CheckGrammar();
		string log=File.ReadAllText(Application.dataPath + "/GrammarLog.txt");
		Assert.Contains("Error in 'x #B #Gone #' : rule Gone has not been defined.",log);
		Assert.Contains("Error in 'x #B #Gone #' : rule  has not been defined.",log);
		Assert.DoesNotContain("rule B ",log);
	}
	
	[Fact]
	public void TestRuleWritesTheProductions()
	{
		Grammar grammar=Loaded("A\n\tx #B\nB\n\ty\n");
		// R has one line per rule here, so each of the 7 lines is the same production.
		grammar.TestRule(7,"A");
		Assert.Equal(new[] {"x y","x y","x y","x y","x y","x y","x y"},File.ReadAllLines(Application.dataPath + "/Test_A.txt"));
	}
	
	[Fact]
	public void PrintGrammarWritesWhatLoadReadsBack()
	{
		Grammar grammar=Loaded("A\n\tx #B\n\t*v#B\nB\n\ty\n");
		// The printed file must load back to the same rules, including the *v#B form.
		grammar.PrintGrammar("print.txt");
		Grammar again=new Grammar();
		Assert.True(again.Load("print.txt"));
		Assert.Equal(grammar.GetList(),again.GetList());
		Assert.Equal(grammar.StringRule("A"),again.StringRule("A"));
		Assert.Equal(grammar.StringRule("B"),again.StringRule("B"));
	}
}
