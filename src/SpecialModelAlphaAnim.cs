/*
 * Fades a model out near the end of three named animation clips and fades it back in afterwards,
 * unless its parent is named Follower. Start swaps every renderer to the alpha shader. Update
 * checks the current clip each frame and lowers alpha on all renderers, then schedules ResetColor
 * once no tracked clip is playing. The flag that ResetColor sets drives the fade-in.
 */
using UnityEngine;

public class SpecialModelAlphaAnim : MonoBehaviour
{
	private const string ATTACK = "70057_anim_attack";
	private const string SkILL = "70057_anim_skill";
	private const string SKILL2 = "70057_anim_skill2";
	public Animator animator;
	public Renderer[] renderers;
	public Shader alphaShader;
	/// <summary>
	/// Shared color whose alpha is given to all renderers; it starts fully opaque.
	/// </summary>
	private Color transColor = new Color(1f, 1f, 1f, 1f);
	private bool IsBeginResetColor;
	/// <summary>
	/// Set by the skill clip and cleared by the other two clips, it picks the longer wait before
	/// the fade-in.
	/// </summary>
	private bool IsDelayForSkill;
	public float attackTime = 0.65f;
	public float skillTime = 0.95f;
	public float skill2Time = 0.65f;

	private void Start()
	{
		if (!(base.transform.parent.name == "Follower"))
		{
			for (int i = 0; i < this.renderers.Length; i++)
			{
				this.renderers[i].material.shader = this.alphaShader;
			}
		}
	}

	private void Update()
	{
		if (base.transform.parent.name == "Follower")
		{
			return;
		}
		if (this.animator.GetCurrentAnimatorClipInfo(0).Length > 0 && this.animator.GetCurrentAnimatorClipInfo(0)[0].clip.name == "70057_anim_attack")
		{
			this.IsDelayForSkill = false;
			// Alpha drops 0.4 per frame after 65% of the clip, so 1 goes to 0.6, then 0.2, then
			// below zero in three frames.
			if (this.animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.65f && this.transColor.a > 0f)
			{
				this.transColor.a -= 0.4f;
				int j = 0;
				while (j < this.renderers.Length)
				{
					this.renderers[j].material.SetColor("_Color", this.transColor);
					j++;
				}
			}
		}
		else if (this.animator.GetCurrentAnimatorClipInfo(0).Length > 0 && this.animator.GetCurrentAnimatorClipInfo(0)[0].clip.name == "70057_anim_skill2")
		{
			this.IsDelayForSkill = false;
			if (this.animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.85f && this.transColor.a > 0f)
			{
				this.transColor.a -= 0.2f;
				int k = 0;
				while (k < this.renderers.Length)
				{
					this.renderers[k].material.SetColor("_Color", this.transColor);
					k++;
				}
			}
		}
		else if (this.animator.GetCurrentAnimatorClipInfo(0).Length > 0 && this.animator.GetCurrentAnimatorClipInfo(0)[0].clip.name == "70057_anim_skill")
		{
			if (this.animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.7f)
			{
				if (base.gameObject.transform.parent.Find("shadow") != null && base.gameObject.transform.parent.Find("shadow").gameObject.activeSelf)
				{
					base.gameObject.transform.parent.Find("shadow").gameObject.SetActive(false);
				}
				// The skill clip also hides the shadow and Dummy007 children, and they come back
				// only when the fade-in finishes.
				base.transform.Find("Dummy007").gameObject.SetActive(false);
				this.IsDelayForSkill = true;
				if (this.transColor.a > 0f)
				{
					this.transColor.a -= 0.5f;
					int l = 0;
					while (l < this.renderers.Length)
					{
						this.renderers[l].material.SetColor("_Color", this.transColor);
						l++;
					}
				}
			}
		}
		else if (this.transColor.a < 1f && !this.IsBeginResetColor && !base.IsInvoking("ResetColor"))
		{
			// Once no tracked clip is playing and the model is still faded, ResetColor is
			// scheduled after 1.6 s following the skill clip or after 0.3 s otherwise; the
			// IsInvoking check keeps it from being queued twice.
			if (this.IsDelayForSkill)
			{
				base.Invoke("ResetColor", 1.6f);
			}
			else
			{
				base.Invoke("ResetColor", 0.3f);
			}
		}
		if (this.IsBeginResetColor)
		{
			if (this.transColor.a < 1f)
			{
				// Alpha rises 0.2 per frame until it reaches 1, e.g. from -0.2 in about six
				// frames, and then the hidden children return.
				this.transColor.a += 0.2f;
				int m = 0;
				while (m < this.renderers.Length)
				{
					this.renderers[m].material.SetColor("_Color", this.transColor);
					m++;
				}
			}
			else
			{
				if (base.gameObject.transform.parent.Find("shadow") != null && !base.gameObject.transform.parent.Find("shadow").gameObject.activeSelf)
				{
					base.gameObject.transform.parent.Find("shadow").gameObject.SetActive(true);
				}
				base.transform.Find("Dummy007").gameObject.SetActive(true);
				this.IsBeginResetColor = false;
			}
		}
	}

	private void ResetColor()
	{
		this.IsBeginResetColor = true;
	}
}
