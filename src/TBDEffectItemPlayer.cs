/*
 * Spawns the preEffect prefab for a skill step and then waits finishTime. The agents are the
 * caster, or the skill player's targets when isCast is false. With isInside, one copy is placed
 * near the team anchor on the first agent's side. Otherwise a copy is attached to each agent's
 * mount object named by mountKey. Every copy gets the skill player's layer and a
 * TBLayerChangeProp.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using TBBattle.Skill;

public class TBDEffectItemPlayer : TBDSkillItemPlayer
{
    public bool isCast = true;
    public string mountKey;

    public float disWhenCenter;

    public GameObject preEffect;
    public bool isInside;

    public override IEnumerator ExecuteImpl(TBDSkillPlayer skillPlayer)
    {
        // Stored so that SetLayer can read the skill player's layer.
        skillPlayer_ = skillPlayer;
        List<TBDViewAgent> agents = new List<TBDViewAgent>();
        agents.Add(skillPlayer.GetCastAgent());
        if (!isCast)
            agents = skillPlayer.GetTargetAgents();
        if (isInside)
        {
            GameObject teamAnchor = TBViewBattleData.GetInstance().GetTeamAnchorForEffect(agents[0].IsAttack());
            GameObject effectObj = NGUITools.AddChild(teamAnchor, preEffect);
            effectObj.SetActive(true);
            effectObj.AddComponent<EffectDelayActive>();
            // The copy is moved away from the anchor, opposite the first agent's forward; with
            // disWhenCenter 2 it sits 2 units from the anchor.
            Vector3 position = teamAnchor.transform.position - (agents[0].GetForward(true) * disWhenCenter);
            effectObj.transform.position = position;
            SetLayer(effectObj);
            MountAnimProp(effectObj, skillPlayer);
        }
        else
        {
            foreach (TBDViewAgent r in agents)
            {
                GameObject mountObj = r.GetMountEffectObj(mountKey);
                // Agents without that mount point are logged and skipped.
                if (mountObj == null)
                {
                    BJDebug.LogCR("mount obj is null could not find " + mountKey);
                    continue;
                }

                if (preEffect != null)
                {
                    GameObject effectObj = NGUITools.AddChild(mountObj, preEffect);
                    effectObj.SetActive(true);
                    effectObj.AddComponent<EffectDelayActive>();
                    SetLayer(effectObj);
                    MountAnimProp(effectObj, skillPlayer);
                }
            }
        }
        yield return new WaitForSeconds(finishTime);
    }

    private void SetLayer(GameObject effectObj)
    {
        int layer = skillPlayer_.GetLayer();
        effectObj.layer = layer;
        // The layer is set on the root and, through NGUITools, on its children.
        NGUITools.SetChildLayer(effectObj.transform, layer);
    }

    protected void MountAnimProp(GameObject effectObj, TBDSkillPlayer skillPlayer)
    {
        effectObj.AddComponent<TBLayerChangeProp>();
    }
}
