/*
 * Spawns birds and fish ahead of the player on a timer whose interval shrinks as the player moves
 * right. Update picks the interval from the player's x position, and the coroutine started in
 * Start reads it before each wait, so a change takes effect from the next wait.
 */
using UnityEngine;
using System.Collections;

public class EnemySpawn : MonoBehaviour {

	public GameObject player;
	public GameObject enemyBird;
	public GameObject enemyFish;

	public float playerPosX;
	public float amountEnemies;
	public int randomBird;
	public int randomFish;

	void Start () {
		amountEnemies = 3;
		StartCoroutine(EnemyTimer());
	}

	void Update(){
		playerPosX = player.transform.position.x;

		// At exact band edges such as x = 30, at or below 0, and at 110 or beyond, no band matches
		// and the previous interval stays.
		if (playerPosX > 0 && playerPosX < 30) {
			amountEnemies = 3;
		} 
		
		if (playerPosX > 30 && playerPosX < 50) {
			amountEnemies = 2.5f;
		} 
		
		if (playerPosX > 50 && playerPosX < 70) {
			amountEnemies = 2;
		}

		if (playerPosX > 70 && playerPosX <  90) {
			amountEnemies = 1.6f;
		}

		if (playerPosX > 90 && playerPosX < 110) {
			amountEnemies = 1.4f;
		} 
	}

	IEnumerator EnemyTimer(){

		while(true){
			
			randomBird = Random.Range(0, 100);
			randomFish = Random.Range(0, 100);

			if(randomBird < 25){
				var enemyBirdInstance = (GameObject)Instantiate (enemyBird);
				// Integer Random.Range excludes its upper bound, so birds appear at height 4 or 5
				// and fish at 14 or 15, both 30 units ahead of the player.
				enemyBirdInstance.transform.position = new Vector3 (playerPosX + 30, Random.Range (4, 6), 0);
			}

			if(randomFish < 25){
				var enemyFishInstance = (GameObject)Instantiate (enemyFish);
				enemyFishInstance.transform.position = new Vector3 (playerPosX + 30, Random.Range (14, 16), 0);
			}

			yield return new WaitForSeconds (amountEnemies);
		}
	} 
}
