/*
 * Holds references to a page's front and back objects.
 */
using UnityEngine;

public class PageItem : MonoBehaviour
{
	public GameObject Front;
	public GameObject Back;
}
