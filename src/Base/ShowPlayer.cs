/*
 * Holds one entry of a player activity list sent by the server: who acted (record id, gp id, name,
 * icon, level), what they did (action type, action id, count) and when. Init copies the fields
 * from JSON, the getters expose them, and ToJson writes them back under the same keys.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace Base{
    public class ShowPlayer {
        private string id;
        private string gpid;
        private string name;
        private int icon;
        private int level;
        private int actionType;
        private int actionId;
        private int num;
        private long createdAt;
        
        public ShowPlayer() {

        }

        public void Init(JsonValue json) {
            this.id = json.Get("id").GetString();
            this.gpid = json.Get("fromGpId").GetString();
            this.name = json.Get("fromName").GetString();
            this.icon = json.Get("fromIcon").GetInt();
            this.level = json.Get("fromLevel").GetInt();
            this.actionType = json.Get("actionType").GetInt();
            this.actionId = json.Get("actionId").GetInt();
            // A type of 0 with a nonzero action id is treated as type 1. ZonePlayerItemCtr shows
            // type 1 as a flower gift and looks up the flower action by actionId. So
            // {actionType:0, actionId:5} becomes type 1.
            if (this.actionType == 0 && this.actionId != 0) {
                this.actionType = 1;
            }
            this.num = json.Get("num").GetInt();
            this.createdAt = json.Get("createdAt").GetLong();
        }

        public string GetId() {
            return this.id;
        }

        public int GetActionId() {
            return this.actionId;
        }

        public int GetNum() {
            return this.num;
        }

        public string GetGpid() {
            return this.gpid; 
        }

        public string GetName() {
            return this.name;
        }

        public int GetIcon() {
            return this.icon;
        }

        public int GetLevel() {
            return this.level;
        }

        public int GetActType() {
            return this.actionType;
        }

        public long GetCreateT() {
            return this.createdAt;
        }

        /// <summary>
        /// Writes the adjusted action type, so a record that arrived as type 0 with an action id
        /// reads back as type 1.
        /// </summary>
        public JsonValue ToJson() {
            JsonValue json = new JsonValue();
            json.Add("id", this.id);
            json.Add("fromGpId", this.gpid);
            json.Add("fromName", this.name);
            json.Add("fromIcon", this.icon);
            json.Add("fromLevel", this.level);
            json.Add("actionType", this.actionType);
            json.Add("actionId", this.actionId);
            json.Add("num", this.num);
            json.Add("createdAt", this.createdAt);
            return json;
        }
    }
}
