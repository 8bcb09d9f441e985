/*
 * Builds the whole level once at start: a row of columns, each a stack of ground blocks with a
 * matching stack of water blocks 10 units higher, capped by top pieces and sometimes an enemy.
 * Afterwards the object only follows the player's x position each frame.
 */
using UnityEngine;

public class Ground : MonoBehaviour {
	public Transform player1;
	public GameObject ground;
	public GameObject groundtop;
	public GameObject water;
	public GameObject watertop;
	public GameObject enemyFire;
	public GameObject enemyIce;
	public Sprite[] groundtopVar;
	public float groundPosX;
	public int aantal;
	public int hoogte;
	public int randomEnemy1;
	public int randomEnemy2;
	public int maxEnemysInRow;

	void Update () {
		transform.position = new Vector3(player1.transform.position.x,transform.position.y,transform.position.z);
	}
	
	void Start () {
		for(int b = 0; b <= aantal; b++){
			// Columns sit 1.2 units apart, e.g. b = 14 gives x = 16.8; the same 1.2 step is used
			// vertically.
			groundPosX = b + (b * 0.2f);

			// Columns 0 to 12 get a fixed height of 6, which is too tall for enemies, so the start
			// area is flat and empty.
			if(b<=12){
				hoogte = 6;
			}

			if(b>12){
				hoogte = Random.Range(0, 3);
				randomEnemy1 = Random.Range(0, 100);
				randomEnemy2 = Random.Range(0, 100);
			}

			for(int g = 0; g <= hoogte; g++){
				if(g != hoogte){
					var newBox = (GameObject)Instantiate(ground);
					var newBoxRot = (GameObject)Instantiate(water);
					
					newBox.transform.position = new Vector3(groundPosX,0 + g + (g * 0.2f),0);
					newBoxRot.transform.position = new Vector3(groundPosX,10 + g + (g * 0.2f),0);
				}

				if(g == hoogte){
					var newBox = (GameObject)Instantiate(groundtop);
					newBox.GetComponent<SpriteRenderer>().sprite = groundtopVar[Random.Range(0, 4)];
					var newBoxRot = (GameObject)Instantiate(watertop);

					newBox.transform.position = new Vector3(groundPosX,0 + g + (g * 0.2f),0);
					newBoxRot.transform.position = new Vector3(groundPosX,10 + g + (g * 0.2f),0);

					// Moves g one slot above the top piece so an enemy stands on it, e.g. hoogte =
					// 1 puts the top at y 1.2 and the enemy at 2.4, or 12.4 for the ice one; it
					// also ends the inner loop.
					g++;

					if(b != 13){
						//maximum of 2 enemies in a row
						if(maxEnemysInRow == 2){
							maxEnemysInRow = 0;
						}

						// A spawn sets the counter to 1, which blocks the ice check in the same
						// column; the next column turns it into 2 and gets no enemy, and the one
						// after resets it to 0.
						if(maxEnemysInRow == 1){
							maxEnemysInRow = 2;
						}

						//spawn enemies
						if(hoogte < 2 && randomEnemy1 < 20 && maxEnemysInRow < 1){
							var enemyF = (GameObject)Instantiate(enemyFire);
							enemyF.transform.position = new Vector3(groundPosX,0 + g + (g * 0.2f),0);

							maxEnemysInRow += 1;
						}
						
						if(hoogte < 2 && randomEnemy2 < 20 && maxEnemysInRow < 1){
							var enemyI = (GameObject)Instantiate(enemyIce);
							enemyI.transform.position = new Vector3(groundPosX,10 + g + (g * 0.2f),0);

							maxEnemysInRow += 1;
						}
					}
				}
			}
		}
	}
}
