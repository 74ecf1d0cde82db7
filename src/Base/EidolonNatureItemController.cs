/*
 * Controls one nature filter tab of the handbook. Init finds the selection marker and icon sprite
 * by name, names the sprite after the nature, and makes a click ask the owning
 * EidolonHandBookController to show that nature's list.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using Game.UI;

namespace Base
{
    //二期图鉴显示出来的一个小控制器，每一个都是小图
     public class EidolonNatureItemController
     {
         public GameObject selObj;//靠背图标上的小图头像 显示是否是选中状态的obj
         private EidolonHandBookController parentController_;//数据源
         public  NatureType nature_;//属性
         public  UISprite natureIcon_;
         private LSharpBehavior behavior_;

         public EidolonNatureItemController(LSharpBehavior behavior)
         {
             behavior_ = behavior;
         }

        // Use this for initialization
         public void Start()
         {
             
         }

         public  void Init(NatureType nature, EidolonHandBookController parentController)
         {
             selObj = behavior_.GetCtrl("eidolon_book_select_name_obj");
             natureIcon_ = behavior_.GetSprite("sort_item_bg_sprite");
             // The sprite name is the nature enum's name, so each nature needs a sprite of exactly
             // that name.
             natureIcon_.spriteName = nature.ToString();
             nature_ = nature;
             parentController_ = parentController;
             UIEventListener.Get(behavior_.gameObject).onClick = ShowNatureList;
         }

         /// <summary>
         /// 选择其中的某种属性的魔灵 去显示
         /// </summary>
         /// <param name="go"></param>
         public void ShowNatureList(GameObject go)
         {
             // The nature is passed as its int value.
             parentController_.SetEidolonNatureList((int)nature_);
         }

         public void SetToggle()
         {
             // Sets startsActive, the state NGUI applies when the toggle starts.
             behavior_.gameObject.GetComponent<UIToggle>().startsActive = true;
         }
     }
}
