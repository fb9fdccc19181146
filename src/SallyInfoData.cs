/*
 * Holds an array of Info entries, each with a list of file names and a type string.
 */
using UnityEngine;

public class SallyInfoData {
    public Info[] info;
    
	void Start() {}

	void Update() {}

    public class Info
    {
        public string[] file_name;
        public string type;
    }
}
