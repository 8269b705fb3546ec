/*
 * Displays a gained diamond count with a plus sign, e.g. +50.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddDiamondEffect : MonoBehaviour
{
    public Text text;

	public void Setup (int diamond)
    {
        text.text = "+" + diamond;
	}
	
}
