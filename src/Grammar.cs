using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds text from rules: each rule name maps to several sentences, and one sentence is picked at
/// random each time the rule is performed.
/// </summary>
public class Grammar
{
	private Dictionary< string,string[]> table;		// dictionnary containing the grammar
	private Dictionary< string,string> variables;		// dictionnary containing the values of the variables
	private int privSeed;					// When a new seed is specified, this seed is splited into multiple sub-seeds
	private int depth;					// depth progresses with the number of steps 
	public int maxDepth;					// maximum depth the production process can reach
	
	private System.Random random;
	
	public Grammar ()
	{
		table=new Dictionary<string, string[]>();
		variables=new Dictionary<string, string>();
		
		depth=0;
		maxDepth=50;
		// Create a private random generator
		random=new System.Random();
		
	}
	
	public List<string> GetList()
	{
		List<string> textList=new List <string>();
		foreach(KeyValuePair<string,string[]> entry in table) {	// Don't move this section
			textList.Add(entry.Key);						// Don't move this section
		}											// Don't move this section
		return textList;
	}
	
	/// <summary>
	/// Setting the seed recreates the generator, so every production after it repeats the same
	/// sequence until the seed is set again.
	/// </summary>
	public int seed
	{
		get {return privSeed;}
		set 
		{
			privSeed=value;
			random=new System.Random(privSeed);
		}
	}
	
	/// <summary>
	/// A duplicate rule name is logged and ignored, so the first definition always wins.
	/// </summary>
	public void NewRule(string ruleName,string[] strList)
	{
		if (table.ContainsKey(ruleName) ==true) {
			Debug.Log("The rule '" + ruleName + "' has already been defined !!");
			return;
		}
		else {
			table.Add(ruleName,strList);	
		}
	}
	
	/// <summary>
	/// Returns null for an unknown rule; PerformRule turns that null into an "UNDEFINED_" marker.
	/// </summary>
	public string Get (string ruleName)
	{
		string[] textArray;
		if (table.ContainsKey(ruleName) ==true) {
			textArray=table[ruleName];
			return textArray[random.Next(0,textArray.Length)];		// return one of sentences randomly
		}
		else {
			Debug.Log("Rule " + ruleName + " has not been defined !");
			return null;
		}		
	}
	
	/// <summary>
	/// Remove then Add gives overwrite semantics; the last value set for a name wins.
	/// </summary>
	public void SetVar(string varName, string value)
	{
		if (variables.ContainsKey(varName) ==true) {	// if this variable has already been defined
			variables.Remove(varName);			// then remove it before adding it
		}
		variables.Add(varName,value);	
	}
	
	public void ClearVariables ()
	{
		variables.Clear();
	}
	
	public string StringVariables ()
	{
		string strReturn=string.Empty;
		
		foreach (KeyValuePair<string,string> var in variables) {
			strReturn+=var.Key + ":'" + var.Value +"'\n";		// print the key and its value for each variable
		}
			
		return strReturn;
	}	
	
	// Search in current text for rules that have to come in the final production
	string SearchRules(string text)
	{
		if (text == null ) {
			return null;
		}
		
		int pos,endPos;
		// The depth test is the only thing that stops self-referencing rules; once depth reaches
		// maxDepth the loop exits and leaves the remaining '#' signs in the text.
		for (pos=text.IndexOf('#');pos>=0 && depth<maxDepth;pos=text.IndexOf('#')) { 	// search the sentence from beginning to the end until no '#' is found
			endPos=pos+1;
			while (endPos<text.Length && char.IsLetterOrDigit(text[endPos]) ) { // search the end of the word
				endPos++;
			}
			string tempStr;
			// A lone '#' is replaced by "RULE_NONAME" rather than left in place, because a '#'
			// left behind would be found again and the loop would never end.
			if (endPos>pos+1) {	// this rule is not just '#' and the name of the rule has to have at least one character
				depth++;	// at each step, the depth progress by one
				tempStr=text.Substring(pos+1,endPos-pos-1);		// select the name of the rule question by removing the '#' symbol
				if (depth<maxDepth ) {
					tempStr=PerformRule(tempStr);						// perform the rule
				}
				else {	// maxDepth have been reached
					tempStr="TOODEEP_"+tempStr;	// This way, the rule has not been performed
				}
				depth--;	// when coming back from a rule, the depth gets back to its previous value
			}
			
			else {
				
				tempStr="RULE_NONAME";
			}
			// Remove then Insert at the same pos swaps the token in place. For example, "a #B c"
			// with B giving "x" becomes "a x c".
			text=text.Remove(pos,endPos-pos);			// remove the '#' and the name of the rule at the same time
			text=text.Insert(pos,tempStr);
		}
		return text;
	}
	
	// Search in the text for variables, that are symbolized by the symbol '&'
	string SearchVar(string text)
	{
		if (text == null ) {
			return null;
		}
		
		int pos,endPos;
		// This loop is also bounded by depth, but depth does not change inside it. A variable
		// value that contains '&' would be found again on the next pass.
		for (pos=text.IndexOf('&');pos>=0 && depth<maxDepth;pos=text.IndexOf('&')) { 	// search the sentence from beginning to the end until no '&' is found
			endPos=pos+1;
			while (endPos<text.Length && char.IsLetterOrDigit(text[endPos]) ) { // search the end of the word
				endPos++;
			}
			string tempStr;
			if (endPos>pos+1) {	// this rule is not just '&' and the name of the rule has to have at least one character
				
				tempStr=text.Substring(pos+1,endPos-pos-1);		// select the name of the variable by removing the '&' symbol
				if (variables.ContainsKey(tempStr) ==true) {	// if this variable has already been defined
					tempStr=variables[tempStr];				// then replace it by its value
				}
				else {	// this variable is undefined
					tempStr="VARUNDEF_"+tempStr;
				}
			}
			
			else {	// keyword '&' without variable name
				
				// A lone '&' must be replaced for the same reason as a lone '#', or the loop would
				// keep finding it.
				tempStr="VAR_NONAME";
			}
			text=text.Remove(pos,endPos-pos);			// remove the '&' symbol and the name of the variable at the same time
			text=text.Insert(pos,tempStr);
		}
		return text;
	}	
	
	// Define a variable by searching for keyword '*'
	string DefineVar(string text)
	{
		int pos,endPos,tempEnd;
		if (text == null ) {
			return null;
		}
		
		for (pos=text.IndexOf('*');pos>=0 && depth<maxDepth;pos=text.IndexOf('*')) { 	// search the sentence from beginning to the end
			// until no '*' is found
			endPos=pos+1;					// endPos points to the start of the variable name
			tempEnd=endPos;					// tempEnd= endPos=pos+1
			while (endPos<text.Length && char.IsLetterOrDigit(text[endPos]) ) { // search the end of the variable name
				endPos++;
			}							// at this point, endPos points to the end of the variable name (or beginning of the variable value) and tempEnd=pos+1
			string varName;				// This string stores the name of the variable
			string varValue;			// This srting stores the value of that variable
			if (endPos>pos+1) {			// There is indeed a variable name
				varName=text.Substring(pos+1,endPos-pos-1);		// Save the name of the variable
				// tempEnd starts just past the '#'. For "*v#R x", pos=0, endPos=2 and tempEnd
				// grows to 4, so "*v#R" is cut out.
				tempEnd=endPos+1;							// update the value of tempEnd, that points to the beginning of the variable value after the '#' symbol
				if (endPos<text.Length && text[endPos] == '#') {	// there is a variable value
					while (tempEnd<text.Length && char.IsLetterOrDigit(text[tempEnd]) ) { // search the end of the rule name
						tempEnd++;
					}						// at this point, tempEnd points to the end of the variable value
					if (tempEnd>endPos+1) {	// '*var#rule' has to be at least '*var#r'
						depth++;
						varValue=text.Substring(endPos+1,tempEnd-endPos-1);	// Save variable value
						if (depth<maxDepth) {
							varValue=PerformRule(varValue);	// Perform the rule -> varValue contains the value that will set the variable. Variables values can contain rules
						}
						else {
							varValue="TOODEEP_"+varValue;
						}
						depth--;
					}
					else {
						varValue= "RULE_NONAME";
					}
				}
				else {						// no variable value specified
					// With no '#', only "*name" is removed, so the character that follows it stays
					// in the text.
					tempEnd=endPos;
					varValue="UNDEFINED";
				}
				
				SetVar(varName,varValue);			// save the name of the variable and its value

			}
			else {
				// tempEnd still equals pos+1 here, so only the '*' itself is removed, and the
				// inserted text contains no '*' to be found again.
				varName="VAR_NONAME";
				varValue="UNDEFINED";
			}
			
			text=text.Remove(pos,tempEnd-pos);			// remove the '*' and the name of the variable and all its value at the same time
			text=text.Insert(pos,varName +"= '"+ varValue +"'");		// insert the variable name followed by its value
		}
		
		return text;
	}
	
	// Build a text from a rule stored in dictionnary
	public string PerformRule (string ruleName)
	{
		string textProduct=Get(ruleName);	// take the sentence from the rule
		if (textProduct != null) {
			textProduct=DefineVar(textProduct);
			textProduct=SearchVar(textProduct);
			textProduct=SearchRules(textProduct);
		}
		else {
			textProduct= "UNDEFINED_"+ruleName;
		}
		return textProduct;
	}
	
	/// <summary>
	/// Throws if ruleName is not in the table. Stepping forward with pos+1 means each '#' is
	/// checked once; a lone '#' is reported as an undefined empty rule name.
	/// </summary>
	public string CheckRuleReferences(string ruleName)
	{
		int pos,endPos;
		string[] textSentences=table[ruleName];
		string log="Checking " + ruleName + "\r\n";
			
		foreach(string sentence in textSentences) {
			for (pos=sentence.IndexOf('#');
			    pos>=0 && pos<sentence.Length;
			    pos=sentence.IndexOf('#',pos+1)) {
				endPos=pos+1;
				while (endPos<sentence.Length && char.IsLetterOrDigit(sentence[endPos]) ) {
					endPos++;
				}
				
				string tempStr=sentence.Substring(pos+1,endPos-pos-1);
				if (! table.ContainsKey(tempStr)) {
					string tempLog="Error in '" + sentence+ "' : rule " + tempStr + " has not been defined.\r\n";
					Debug.Log(tempLog);
					log+=tempLog;
              }
			}	
		}
		return log;
	}
	
	public void CheckGrammar()
	{
		StreamWriter file=new StreamWriter(Application.dataPath + "/GrammarLog.txt");
		foreach (KeyValuePair<string,string[]> entry in table) {
			file.WriteLine(CheckRuleReferences(entry.Key) );
		}
		file.Close();
	}
	
	// Load the grammar from a file
	public bool Load(string fileName)
	{
		string tempStr,ruleName;
		List<string> sentences=new List <string>(); 
		
		try {
			using (StreamReader textFile=new StreamReader(Application.dataPath +"/" + fileName)) { 

				// The table and variables are cleared only after the file has opened, so if
				// opening fails the old grammar stays.
				table.Clear();
				variables.Clear();
				
				tempStr=textFile.ReadLine(); // the first line of the Asset .txt has to contains a rule name
				
				while(tempStr != null) {	// read all the text in the file
					while (tempStr != null && ((tempStr.Length==0) || (tempStr.Length>0 && (!char.IsLetterOrDigit(tempStr[0])) ) )) {							// while the string read does not contains
						tempStr=textFile.ReadLine();			// any readable character, continue reading
					}
					if (tempStr !=null) {								// at this point,
						ruleName=tempStr.Trim();		// save the name of the rule
						tempStr=textFile.ReadLine();				// look at the next line
						while(tempStr != null && (tempStr.Trim().Length>0 && tempStr[0] == '\t') ){ // while there are sentences, continue reading
							sentences.Add(tempStr.Substring(1,tempStr.Length-1));	// add sentences to array
							tempStr=textFile.ReadLine();			// look at the next line
						}
						if (sentences.Count>0) {	// only define a rule (already stored in the textFile below)
							NewRule(ruleName,sentences.ToArray() );	// if some sentences have been found
							sentences.Clear();			// Clear the sententences list before stacking with the next sentences
						}
					}
					
				}
				
				textFile.Close();
				return(true);
			}
		}
		
		catch {Debug.Log("Grammar file could not be found !"); return false;}
	}
	
	// Perform a rule multiple times
	public void TestRule(int quantity,string ruleName)
	{
		StreamWriter file=new StreamWriter(Application.dataPath + "/Test_" + ruleName+ ".txt");
		
		for (int i=0;i<quantity;i++) {
			file.WriteLine(PerformRule(ruleName));
		}
		file.Close();
	}
	
	// List all possibilities of a rule
	public string StringRule(string ruleName)
	{
		string str=string.Empty;
		if (table.ContainsKey(ruleName)==true) {
			string[] strArray=table[ruleName];
			for (int i=0; i<strArray.Length; i++) {
				str+=strArray[i]+"\n";	// add a line for each possibility of the rule
			}
			return (str);
		}
		else {
			return( ruleName + " has not been defined");
		}
	}
	// List all grammar understanded by the script
	public void PrintGrammar(string fileName)
	{
		StreamWriter file=new StreamWriter(Application.dataPath + "/" +fileName);
		
		foreach(KeyValuePair< string,string[]> entry in table) {
			file.WriteLine(entry.Key);
			for (int i=0;i<entry.Value.Length;i++) {
				file.WriteLine("\t" + entry.Value[i] );
			}
			file.WriteLine(string.Empty);
		}
		
		file.Close();
	}
}
