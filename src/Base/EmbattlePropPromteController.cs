/*
 * Builds the lineup's nature summary line from a team of unit ids and a beast id. It counts the
 * units of each nature, adds one for the beast's nature, and writes each nature's text with " xN",
 * joined by two spaces.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The lineup's nature prompt: how many units of each nature stand in the slots, the beast's
    /// nature counted with them.
    /// </summary>
    public class EmbattlePropPromteController
    {
        private LSharpBehavior mBehavior;

        public EmbattlePropPromteController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
        }

        public void Show(int[] team, int dragonId)
        {
            Dictionary<int, int> counts = new Dictionary<int, int>();
            HeroInfo hero = HeroManager.GetInstance().GetHeroInfo();
            foreach (int unitId in team)
            {
                // A zero id is an empty slot and is not counted.
                if (unitId == 0)
                {
                    continue;
                }
                int nature;
                // The hero is matched by its character id; every other id is looked up as an
                // eidolon and skipped if unknown.
                if (hero != null && unitId == hero.GetCharactorId())
                {
                    nature = hero.GetNature();
                }
                else
                {
                    EidolonInfo info = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(unitId);
                    if (info == null)
                    {
                        continue;
                    }
                    nature = info.GetNature();
                }
                int count;
                // TryGetValue leaves count at 0 for a new nature, so a nature's first unit stores
                // 1.
                counts.TryGetValue(nature, out count);
                counts[nature] = count + 1;
            }
            DragonConfig dragon = DragonManager.GetInstance().GetConfigById(dragonId);
            // Two units of nature 2 plus a beast of nature 2 give "x3"; an unknown beast id adds
            // nothing.
            if (dragon != null)
            {
                int count;
                counts.TryGetValue(dragon.GetNature(), out count);
                counts[dragon.GetNature()] = count + 1;
            }
            List<string> parts = new List<string>();
            foreach (KeyValuePair<int, int> entry in counts)
            {
                // The text key is "nature_" plus the nature number, so nature 3 reads "nature_3".
                parts.Add(LanguageManager.GetInstance().GetText("nature_" + entry.Key) + " x" + entry.Value);
            }
            mBehavior.GetLabel("prop_promt_label").text = string.Join("  ", parts.ToArray());
        }
    }
}
