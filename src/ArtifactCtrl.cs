using UnityEngine;

public class ArtifactCtrl : MonoBehaviour {
    private Animator animator;


	// Use this for initialization
	void Start ()
    {
        animator = GetComponentInChildren<Animator>();
	}
	
	// Update is called once per frame
	void Update ()
    {

        // Until an Animator exists, it is looked up again each frame, so a child model added after
        // Start is still picked up.
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }else
        {
            if (Input.GetKeyDown(KeyCode.I))
            {
                animator.SetBool("IsAttack", false);
                animator.SetBool("IsSkill", false);
                
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                animator.SetBool("IsAttack", true);
                
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                animator.SetBool("IsSkill", true);
                
            }
        }
	}
}
