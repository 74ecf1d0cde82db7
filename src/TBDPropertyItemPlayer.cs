/*
 * Once Execute has assigned a skill player, each frame applies scale and tint to the caster or,
 * when isCast is false, to the targets. Values are written only when scale or playerColor differ
 * from those recorded at the end of the previous Update, so changing these public fields drives
 * the agents.
 */
using UnityEngine;
using System.Collections.Generic;

public class TBDPropertyItemPlayer : TBDSkillItemPlayer {
    public float scale = 1.0f;

    /// <summary>
    /// Starting at 1 means a scale of 1 is not written until it changes.
    /// </summary>
    private float mLastScale = 1.0f;

    public Color playerColor = new Color(1, 1, 1, 1);

    private Color mLastColor;

    public bool isCast = false;

    public void Update()
    {
        if (skillPlayer_ == null || skillPlayer_.GetCastAgent().GetModel() == null)
            return;

        List<TBDViewAgent> agents = new List<TBDViewAgent>();
        agents.Add(skillPlayer_.GetCastAgent());

        if (!isCast)
            agents = skillPlayer_.GetTargetAgents();

        foreach (TBDViewAgent agent in agents)
        {
            Transform playerTrans = agent.GetPlayerObj().transform;

            if(mLastScale != scale)
                playerTrans.localScale = new UnityEngine.Vector3(scale, scale, scale);

            if (playerColor != mLastColor)
            {
                Renderer[] renders = playerTrans.gameObject.GetComponentsInChildren<Renderer>();
                foreach (Renderer r in renders)
                {
                    r.material.SetColor("_Color", playerColor);
                }
            }
        }

        mLastScale = scale;
        mLastColor = playerColor;
    }
}
