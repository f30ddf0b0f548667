/*
 * At Start, splits the assigned CSV text into a grid and passes it to CSVReader.DebugOutputGrid.
 */
using UnityEngine;

public class ReadDemo : MonoBehaviour
{
    public TextAsset csv;

    void Start()
    {
        CSVReader.DebugOutputGrid(CSVReader.SplitCsvGrid(csv.text));
    }
}
