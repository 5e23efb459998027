/*
 * Steps the player one column at a time toward a target column, using PlayerLerpMovement for each
 * step. Arrow keys or clicks on the left or right half of the screen set the target. Columns wrap:
 * a step that ends on -1 or columnAmount shifts every index by columnAmount and warps to the
 * matching real column. A child clone is kept one screen width away on the other side. Each step
 * sets a flag that Update uses to commit the column once the lerp stops.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
	[HideInInspector]
	public bool canMove = true;
	public GameObject columnsContainerObj;
	public GameObject gameScalingObj;
	ColumnsContainer columnsContainer;
	PlayerLerpMovement movementScript;
	GameScaling gameScalingScript;
	public float startingHeightPercentage = -.4f;
	
	/// <summary>
	/// currentColumnIndex is where the player rests, movingToColumnIndex is the column of the
	/// running step, and targetColumnIndex is where input wants the player; all three start at 2.
	/// </summary>
	int currentColumnIndex = 2;
	int movingToColumnIndex = 2;
	[HideInInspector]
	public int targetColumnIndex = 2;
	[HideInInspector]
	public bool inputAllowed = true;
	float yPosition;
	float xWidth;
	GameObject clone;

	bool updateColumnIndexOnMovementComplete = false;

	public GameObject soundObject;

	void Start ()
	{
		Init ();
	}

	public void Init() {
		clone = transform.gameObject.transform.GetChild(1).gameObject;
		columnsContainer = columnsContainerObj.GetComponent<ColumnsContainer>();
		gameScalingScript = gameScalingObj.GetComponent <GameScaling>();
		columnsContainer.Init();
		targetColumnIndex = movingToColumnIndex = currentColumnIndex;
		movementScript = gameObject.GetComponent<PlayerLerpMovement>();
		// Y is the unscaled height times startingHeightPercentage, plus half the height, all times
		// scale. For example, height 1000, -0.4 and scale 1 give 100.
		yPosition = (gameScalingScript.unScaledHeight * startingHeightPercentage + (gameScalingScript.unScaledHeight * .5f)) * gameScalingScript.scale;
		xWidth = gameScalingScript.unScaledWidth;
		MovementTo(new Vector2(columnsContainer.GetHorizontalPositionByColumnIndex(currentColumnIndex), yPosition));
	}

	public void ForceSetColumns(int setColumn, int targetColumn) {
		currentColumnIndex = setColumn;
		targetColumnIndex = targetColumn;
	}

	void UpdateDuplicate() {
		// Detect side of screen
		if(currentColumnIndex < 3) {
			// Player on Left, clone to right
			clone.transform.localPosition = new Vector2(xWidth,0);
		} else {
			clone.transform.localPosition = new Vector2(-xWidth,0);
		}
	}

	void WarpToCurrentPosition() {
		transform.position = new Vector3(columnsContainer.GetHorizontalPositionByColumnIndex(currentColumnIndex), yPosition, transform.position.z);
	}

	void MoveLeft() {
		Move(-1);
	}
	void MoveRight() {
		Move(1);
	}

	void Move(int amount) {
		AudioManager.instance.ButtonSound.Play();
		targetColumnIndex += amount;
	}

	void MovementTo(Vector3 position) {
		updateColumnIndexOnMovementComplete = true;
		movementScript.MovementTo(position, 0f);
	}

	void UpdateColumnIndexesWithValue(int amount) {
		currentColumnIndex += amount; 
		targetColumnIndex += amount; 
		movingToColumnIndex += amount;
	}

	// Update is called once per frame
	void Update ()
	{

		// This runs once per finished step. For example, with 5 columns, a step left from 0 ends
		// at -1, which becomes 4 for all three indexes before the warp.
		if(!movementScript.isMoving && updateColumnIndexOnMovementComplete) {
			currentColumnIndex = movingToColumnIndex;
			// Duplicate is no longer needed, direct to appropriate side.
			if(currentColumnIndex == -1) {
				// Exceed left
				UpdateColumnIndexesWithValue(columnsContainer.columnAmount);
				WarpToCurrentPosition();
			} else if (currentColumnIndex == columnsContainer.columnAmount) {
				// Exceed right
				UpdateColumnIndexesWithValue(-columnsContainer.columnAmount);
				WarpToCurrentPosition();
			}
			updateColumnIndexOnMovementComplete = false;
		}

		if(inputAllowed) {
			// Each key press or click moves the pending target by one, so repeated presses queue
			// several steps.
			if(Input.GetKeyDown(KeyCode.LeftArrow) && !Input.GetKeyUp(KeyCode.RightArrow)) {
				MoveLeft();
			} else if(Input.GetKeyDown(KeyCode.RightArrow) && !Input.GetKeyUp(KeyCode.LeftArrow)) {
				MoveRight();
			}

			if(Input.GetKeyDown(KeyCode.Mouse0)) {
				if(Input.mousePosition.x < Screen.width *.5) {
					// Touch Left
					MoveLeft();
				} else {
					MoveRight();
				}
			}
		}

		// A new step starts only while no lerp runs, and each step moves one column. The wrap
		// check therefore always sees exactly -1 or columnAmount.
		if(currentColumnIndex != targetColumnIndex && !movementScript.isMoving) {
			// Set moving to, one step closer to target
			if(currentColumnIndex > targetColumnIndex) {
				movingToColumnIndex = currentColumnIndex - 1;
			} else if(currentColumnIndex < targetColumnIndex) {
				movingToColumnIndex = currentColumnIndex + 1;
			}
			MovementTo(new Vector3(columnsContainer.GetHorizontalPositionByColumnIndex(movingToColumnIndex), yPosition, transform.position.z));
		}

		UpdateDuplicate();
	}
}
