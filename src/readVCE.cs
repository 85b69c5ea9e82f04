using System.IO;
using UnityEngine;

public class readVCE : MonoBehaviour
{

    // Use this for initialization
    private void Start ()
    {
        using (BinaryReader reader = new BinaryReader (File.Open (Application.persistentDataPath + "/Isaca.vce", FileMode.Open)))
        {
            // Logs only whole 4-byte integers. A trailing part shorter than four bytes is skipped.
            for (int i = 0; i + sizeof (int) <= reader.BaseStream.Length; i += sizeof (int))
            {
                Debug.Log(reader.ReadInt32());
            }
        }
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
}
