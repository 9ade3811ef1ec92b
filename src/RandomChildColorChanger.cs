using UnityEngine;

// Attach to an object to automatically randomly change the color of all child materials.
// OR, attach to an object to assign a random material AS THE SAME MATERIAL to all children.
public class RandomChildColorChanger : MonoBehaviour
{
    public Color[] possibleColors;
    public Material[] possibleMaterials;

    public bool onlyWithTag = true; // set to false to not require tag

    public bool differentColors = false; // set to true to randomize each child separately

    // Recolor the children.
    void Start()
    {
        System.Collections.Generic.List<MeshRenderer> children = new System.Collections.Generic.List<MeshRenderer>();

        // For all childern with the tag, add their MeshRenderers to the children list
        for (int i = 0; i < transform.childCount; i++)
        {
            // add children to list, if they have the tag OR the tags aren't needed.
            if (!onlyWithTag || (transform.GetChild(i).CompareTag("color_changing")))
            {
                // A child with no MeshRenderer adds null and fails later in the loop.
                children.Add(transform.GetChild(i).GetComponent<MeshRenderer>());
            }
        }

        // if material(s) are defined, use those (regardless of colors)
        if (possibleMaterials.Length != 0)
        {
            // choose random material
            Material theChosenMaterial = possibleMaterials[Random.Range(0, possibleMaterials.Length)];

            // Set each renderer to the chosen random material, unless differentColors is true
            foreach (MeshRenderer mr in children)
            {
                if (differentColors)
                {
                    theChosenMaterial = possibleMaterials[Random.Range(0, possibleMaterials.Length)];
                }

                // Children share one material instance unless differentColors picks again.
                mr.material = theChosenMaterial;
            }

        }
        
        else // else use colors
        {
            Color theChosenColor = possibleColors[Random.Range(0, possibleColors.Length)];

            // Set each renderer to the chosen random color, unless differentColors is true
            foreach (MeshRenderer mr in children)
            {
                if (differentColors)
                {
                    theChosenColor = possibleColors[Random.Range(0, possibleColors.Length)];
                }

                // Reading .material makes a per-renderer copy, so tinting one child leaves the
                // shared asset alone.
                mr.material.color = theChosenColor;
            }
        }
    }
}
