using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// i and j index the two rules shown on screen. Both wrap around within ruleList.
/// </summary>
public class Text : MonoBehaviour
{
	public Grammar grammar;
	public List<string> ruleList;
	private int i,j;
	
	// Use this for initialization
	void Start ()
	{
		grammar=new Grammar();
		bool loaded=grammar.Load("grammar.txt");
		
		ruleList=grammar.GetList();
		i=0;
		// With a single rule, both slots show rule 0.
		if (ruleList.Count>1) {
		    j=1;}  
		else j=0;
		// With no rule, nothing is performed until Return reloads the grammar.
		if (ruleList.Count==0) {
			if (loaded == true) {
				guiText.text="New grammar loaded. 0 rules defined";
			}
			else guiText.text="grammar.txt has not been found";
			return;
		}
		// Performing the first rule once before display sets its variables, so they are defined
		// before the shown rules read them.
		grammar.PerformRule(ruleList[0]);
		guiText.text=ruleList[i] +  " : " + grammar.PerformRule(ruleList[i]) + "\n\n" + ruleList[j] + " : " + grammar.PerformRule(ruleList[j]);

	}
	
	// Update is called once per frame
	void Update ()
	{
		// The keys that perform or show a rule wait for a grammar that has rules.
		if (Input.GetKeyDown(KeyCode.Space) && ruleList.Count>0) {
			guiText.text=ruleList[i] +  " : " + grammar.PerformRule(ruleList[i]) + "\n\n" + ruleList[j] + " : " + grammar.PerformRule(ruleList[j]);
		}
		
		// Inject seed value -> next generation are reproductible
		if (Input.GetKeyDown(KeyCode.S) ) {
			// The fixed seed makes the following generations repeat from this point.
			grammar.seed=999999999;
			
			guiText.text="Injected seed : " + grammar.seed;
		}	
		
		
		
		// Change displayed rule with keyboard arrow
		if (Input.GetKeyDown(KeyCode.DownArrow) && ruleList.Count>0) {
			i++;
			if (i>=ruleList.Count) {
				i=0;
			}
			guiText.text="Rule is now '" + ruleList[i] + "'\n\n" + ruleList[j] + " : " +grammar.PerformRule(ruleList[j]);
		}				
		if (Input.GetKeyDown(KeyCode.UpArrow) && ruleList.Count>0) {
			i--;
			if (i<0) {
				i=ruleList.Count-1;
			}
			guiText.text="Rule is now '" + ruleList[i] +  "'\n\n" + ruleList[j] + " : " + grammar.PerformRule(ruleList[j]);
		}		
		if (Input.GetKeyDown(KeyCode.RightArrow) && ruleList.Count>0) {
			j++;
			if (j>=ruleList.Count) {
				j=0;
			}
			guiText.text=ruleList[i] +  " : " + grammar.PerformRule(ruleList[i])+ "\n\nRule is now '" + ruleList[j] + "'";
		}				
		if (Input.GetKeyDown(KeyCode.LeftArrow) && ruleList.Count>0) {			
			j--;
			if (j<0) {
				j=ruleList.Count-1;
			}
			guiText.text=ruleList[i] +  " : " + grammar.PerformRule(ruleList[i]) + "\n\nRule is now '" + ruleList[j] + "'";
		}
		
		// Reload the grammar file
		if (Input.GetKeyDown(KeyCode.Return) ) {			

			// After a reload the indices are reset, because the old ones could be past the end of
			// the new rule list.
			if (grammar.Load("grammar.txt") == true) {
				ruleList=grammar.GetList();
				i=0;
				if (ruleList.Count>1) {
				    j=1;}  
				else j=0;
				guiText.text="New grammar loaded. " + ruleList.Count + " rules defined";
			}
			else guiText.text="grammar.txt has not been found";
		}		
		
		// Perform multiple tests and print the grammar understanded by the routine
		if (Input.GetKeyDown(KeyCode.T) && ruleList.Count>0) {			
			grammar.CheckGrammar();
			grammar.TestRule(100,ruleList[i]);
			grammar.PrintGrammar("GrammarPrint.txt");
			guiText.text="Tests performed. See the created files.";
		}		
		// Clear the variables (local variables and worldvariables)
		if (Input.GetKeyDown(KeyCode.C) ) {			
			grammar.ClearVariables();
			guiText.text="Cleared Variables";
		}				
		
		// Print the local variables
		if (Input.GetKeyDown(KeyCode.V) ) {			
			guiText.text="Defined variables :\n"+ grammar.StringVariables();
		}	
		
		// Reset the variables by performing the first rule, then print them
		if (Input.GetKeyDown(KeyCode.R) && ruleList.Count>0) {			
			// Performing the first rule again re-runs its "*" definitions, which sets those
			// variables again.
			grammar.PerformRule(ruleList[0]);
			guiText.text="Reset variables (first rule in grammar) :\n"+ grammar.StringVariables();
		}	
		
		// Print the rule '1'
		if (Input.GetKeyDown(KeyCode.P) && ruleList.Count>0) {			
			guiText.text="Rule '" +ruleList[i] + "' description :\n"+ grammar.StringRule(ruleList[i]);
		}
		
		// Print the rule '2'
		if (Input.GetKeyDown(KeyCode.O) && ruleList.Count>0) {			
			guiText.text="Rule '" +ruleList[j] + "' description :\n"+ grammar.StringRule(ruleList[j]);
		}		
	}
}
