/*
 * Replaces UI Text and TextMesh strings with IDs from a CSV table. apply parses the grid and keeps
 * only rows with at least two non-null cells. It then matches each text object's text, raw and
 * then trimmed, against each row's language column. On a match it writes that row's ID cell into
 * the text and adds a LocalizeMe component.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

[ExecuteInEditMode()]
public class CSVApplier : MonoBehaviour {
	public TextAsset csv;
	private int idColumnIndex;
	private List<List<string>> output;
	/// <summary>
	/// Index 1 counts among the non-null cells kept, since apply drops nulls before storing a row.
	/// </summary>
	private int currentLanguageIndex = 1;

	public void apply() {
		output = new List<List<string>>();
		string[][] grid = CSVReader.SplitCsvGrid(csv.text);
		for (int row = 0; row < grid.Length; row++) {
			List<string> cells = new List<string>();
			for (int col = 0; col < grid[row].Length; col++) {
				if (grid[row][col] != null) {
					cells.Add(grid[row][col]);
				}
			}
			if (cells.Count > 1) {
				output.Add(cells);
			}
		}
		Text[] texts = Resources.FindObjectsOfTypeAll<Text>();
		TextMesh[] textMeshes = Resources.FindObjectsOfTypeAll<TextMesh>();
		foreach (Text text in texts) {
			List<string> found = findValue(text.text);
			if (found == null) {
				found = findValue(text.text.Trim());
			}
			if (found != null) {
				text.text = found[idColumnIndex];
				text.gameObject.AddComponent<LocalizeMe>();
			}
		}
		foreach (TextMesh mesh in textMeshes) {
			List<string> found = findValue(mesh.text);
			if (found == null) {
				found = findValue(mesh.text.Trim());
			}
			if (found != null) {
				mesh.text = found[idColumnIndex];
				mesh.gameObject.AddComponent<LocalizeMe>();
			}
		}
	}
	private List<string> findValue(string t) {
		return output.Find(x => x[currentLanguageIndex] == t);
	}
}
