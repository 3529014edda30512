/*
 * Animates one driver and moves it. DriverManager calls the public actions, which set Animator
 * bools and show or hide the gun. After Run, LateUpdate steers the NavMeshAgent toward target
 * until HitonGround or HandsUp stops the run.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]

public class DriverAnimationController : MonoBehaviour {
	Animator animator;
	public GameObject gun;
	public Transform target;
	UnityEngine.NavMeshAgent agent;
	bool isRunning;
	public PoliceDetector policeDetector;
	public DriverManager manager;

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator>();
		gun.SetActive(false);
		agent = gameObject.GetComponent<UnityEngine.NavMeshAgent>();
	}
	/// <summary>
	/// Each frame while running, the destination is set again. Within 5 units of target, the driver
	/// asks manager for a new target, so manager must already be set; ShowDriver sets it.
	/// </summary>
	void LateUpdate(){
		if(isRunning){
			animator.SetFloat("value",.7f);
			agent.SetDestination(target.position);
			if(Vector3.Distance(target.position,transform.position) < 5){
				manager.SetDriverTarget();
			}
		}
	}
	
	public void doPunch(){
		// An action can run before Start has cached the Animator, for example right after
		// ShowDriver activates the object, so it is fetched here too.
		if(!animator){
			animator = GetComponent<Animator>();
		}
		// The punch starts 4 seconds later and turns off the talking state.
		Invoke("punch",4);
	}
	void punch(){
		animator.SetBool("isTalking",false);
		animator.SetBool("isPunch",true);
	}
	public void doFire(){
		gun.SetActive(true);
		if(!animator){
			animator = GetComponent<Animator>();
		}
		animator.SetBool("isFire",true);
	}
	
	public void doTalking(){
		gun.SetActive(false);
		if(!animator){
			animator = GetComponent<Animator>();
		}
		animator.SetBool("isTalking",true);
	}
	
	public void HitonGround(){
		// Clearing isRunning stops LateUpdate from setting a new destination after the agent is
		// stopped.
		isRunning = false;
		agent.Stop();
		gun.SetActive(true);
		if(!animator){
			animator = GetComponent<Animator>();
		}
		animator.SetBool("isHit",true);
	}
	public void HandsUp(){
		isRunning = false;
		agent.Stop();
		gun.SetActive(false);
		animator.SetBool("isTalking",false);
		if(!animator){
			animator = GetComponent<Animator>();
		}
		animator.SetBool("isHandsUp",true);
	} 
	public void StopAction(){
		gun.SetActive(false);
		if(!animator){
			animator = GetComponent<Animator>();
		}
		animator.SetBool("isPunch",false);
		animator.SetBool("isTalking",false);
	}
	public void Run(){
		if(!animator){
			animator = GetComponent<Animator>();
		}
		animator.SetBool("isPunch",false);
		animator.SetBool("isTalking",false);
		isRunning = true;
	}

}
