/*
 * Holds a board reference, a lock flag and a grid, publishes itself through the static instance in
 * Awake, and its UpdateBounds does nothing.
 */
using UnityEngine;

public class BoardController : MonoBehaviour 
{
    public Board board;

	public bool locked;

	public static BoardController instance;

	private Tile[,] grids;

	void Awake()
	{
		instance = this;
	}

	void Start () 
	{

	}

	public void UpdateBounds()
	{
		
	}
}
