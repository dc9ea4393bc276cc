/*
 * Grid cell, as column and row, where a puzzle piece belongs when solved.
 */
using UnityEngine;

public class PictureSolvePosition : MonoBehaviour
{
	public int xPosition;
	public int yPosition;
}
