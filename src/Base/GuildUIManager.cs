/*
 * A lazily created singleton that lists guild panels so they can be closed together. Panels are
 * registered and removed one by one. DestoryAllPanel calls End on each non-null entry, then clears
 * the list.
 */
using System.Collections.Generic;
using UnityEngine;
 
namespace Base
{
	public class GuildUIManager
	{
		protected List<UIComponent> registerGuildPanel;
		public GuildUIManager()
		{
			registerGuildPanel = new List<UIComponent>();
		}  
		
		public static GuildUIManager GetInstance()
		{
			if(null == sInstance)
			{
				sInstance = new GuildUIManager();
			}
			return sInstance;
		}
		
		public void Release()
		{
			registerGuildPanel.Clear();
		}
		
		public void RegistGuildPanel(UIComponent panel)
		{
			registerGuildPanel.Add(panel);
		}
		
		public void RemoveGuildPanel(UIComponent panel)
		{
			registerGuildPanel.Remove(panel);
		}
		
		public void DestoryAllPanel()
		{
			// Walking from last to first keeps indices valid if End removes its panel through
			// RemoveGuildPanel.
			for(int i = registerGuildPanel.Count - 1; i >= 0; i--) 
			{
				if(null != registerGuildPanel[i])
				{
					registerGuildPanel[i].End();
				}
			}
			registerGuildPanel.Clear();
		}
		
		protected static GuildUIManager sInstance = null;
	}
} 
