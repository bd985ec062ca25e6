/*
 * Defines the one action set the game reads input from: eleven named single actions and two
 * two-axis actions built from them. No bindings are added here; CutomInput.SetupControlls adds the
 * defaults after construction.
 */
using UnityEngine;
using InControl;
public class CustomPlayerInput : PlayerActionSet
{
	public PlayerAction MoveLeft;
	public PlayerAction MoveRight;
	public PlayerAction MoveForward;
	public PlayerAction MoveBackward;
	public PlayerAction Jump;
	public PlayerAction Rewind;
	public PlayerAction Pause;
	public PlayerAction LookLeft;
	public PlayerAction LookRight;
	public PlayerAction LookUp;
	public PlayerAction LookDown;
	public PlayerTwoAxisAction Move;
	public PlayerTwoAxisAction Look;

	public CustomPlayerInput()
	{
		MoveLeft = CreatePlayerAction("Move Left");
		MoveRight = CreatePlayerAction("Move Right");
		MoveForward = CreatePlayerAction("Move Forward");
		MoveBackward = CreatePlayerAction("Move Backward");
		Jump = CreatePlayerAction("Jump");
		Rewind = CreatePlayerAction("Rewind");
		Pause = CreatePlayerAction("Pause");
		LookLeft = CreatePlayerAction("Look Left");
		LookRight = CreatePlayerAction("Look Right");
		LookUp = CreatePlayerAction("Look Up");
		LookDown = CreatePlayerAction("Look Down");
		// Arguments run negative X, positive X, negative Y, positive Y, so Move reads X = -1 for
		// left and Y = +1 for forward, and Look pairs down with negative Y.
		Move = CreateTwoAxisPlayerAction(MoveLeft, MoveRight, MoveBackward, MoveForward);
		Look = CreateTwoAxisPlayerAction(LookLeft, LookRight, LookDown, LookUp);
	}
}
