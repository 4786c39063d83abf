/*
 * Runs one enemy: it waits until the player touches it or hurts it, then faces and paths toward
 * the player and switches its close-range animation by distance. Hits lower its health and health
 * bar. At zero it plays the death animation, adds to GameConstants.enemyDeadCount, and after three
 * seconds sinks into the ground until it is destroyed three seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EnemyAI : MonoBehaviour {
	public GamePlayManager gpm;
	private float distance;
	public  float stopDistance;
	public bool playerDetected;
	public bool isDead;
	public bool isSecondEnemy;
	public AudioSource deathSound;
	bool oneTimeCheck;
	Animator anim;
	int fireCount;
	public GameObject[] fire;
	public Slider healthBar;
	public int currentHealth=3;
	private bool isSinking;
	public float sinkSpeed = 2.5f;

	// Use this for initialization
	void Start () {
		gpm = FindObjectOfType<GamePlayManager> ();
		// Each enemy points all three guide arrows at itself when it starts, so they end up
		// following the last enemy to run Start.
		this.gpm.arrow [0].GetComponent<MyLookAt> ().target = this.gameObject.transform;
		this.gpm.arrow [1].GetComponent<MyLookAt> ().target = this.gameObject.transform;
		this.gpm.arrow [2].GetComponent<MyLookAt> ().target = this.gameObject.transform;
		anim = GetComponent<Animator> ();
	}

	void OnAnimatorIK(){
	}
	public void die(){
		deathSound.Play ();
		this.gameObject.GetComponent<Animator> ().SetBool ("isDead",true);
		GameConstants.enemyDeadCount ++;
		isDead = true;
		Invoke ("destroyEnemy", 3.0f);
	}
	public void destroyEnemy(){
		isSinking = true;
		Destroy (this.gameObject,3.0f);
	}
	// Update is called once per frame
	void Update () {
		if(!isDead){
			distance = Vector3.Distance (this.gameObject.transform.position,gpm.player.transform.position);
			if(playerDetected){
				changeAnimatorBool ("playerDetected", true);
				transform.LookAt (gpm.player.transform);
				GetComponent<UnityEngine.AI.NavMeshAgent> ().destination = gpm.player.transform.position;
				// Within stopDistance the close-range animation flag is set, and it is cleared
				// again as soon as the player moves farther away.
				if(distance <= stopDistance){
					changeAnimatorBool ("isClose", true);
				}else{
					changeAnimatorBool ("isClose", false);
				}
			}

		}else{
			GetComponent<UnityEngine.AI.NavMeshAgent> ().Stop ();
			GetComponent<UnityEngine.AI.NavMeshAgent> ().isStopped = true;
			// Sinking begins when destroyEnemy runs, 3 seconds after death, and lasts the 3
			// seconds before Destroy removes the object.
			if (isSinking) {
				transform.position -= Vector3.up * sinkSpeed * Time.deltaTime;
			}
		}

	}
	void OnParticleCollision(GameObject other){
		if (other.gameObject.tag == "Fire") {
			// With the default health of 3, a hit from the hit box (22) kills at once, while fire
			// needs two hits: 3−2 = 1, then 1−2 = −1.
			Damage (2);
		}
	}
	public void OnTriggerEnter(Collider other){
		if (other.gameObject.name == "hitBox") {
			Damage (22);
			playerDetected = true;
			changeAnimatorBool ("playerDetected", true);
		}
		if (other.gameObject.tag == "Player") {
			playerDetected = true;
			changeAnimatorBool ("playerDetected", true);
		}
	}
	public void changeAnimatorBool(string boolName,bool state){
		this.gameObject.GetComponent<Animator> ().SetBool(boolName,state);
	}
	public void  Damage(int damageAmount){
		playerDetected = true;
		changeAnimatorBool ("playerDetected", true);
		currentHealth = currentHealth - damageAmount;
		healthBar.value = healthBar.value - damageAmount;
		// The isDead check keeps die from running twice, so enemyDeadCount grows by only one for
		// each enemy.
		if (currentHealth <= 0 && !isDead) {
			die ();
			isDead = true;
		}
	}
}
