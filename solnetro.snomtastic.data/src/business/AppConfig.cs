/*
 * Loads every stored name/value setting into the Items dictionary when constructed and answers
 * lookups from it. Looking up an unknown name stores a new empty-valued setting and caches it, so
 * later lookups of that name return the empty string without inserting again.
 */
using System.Collections.Generic;

namespace solnetro.snomtastic.data.business
{
    public class AppConfig
    {
        public IDictionary<string, string> Items { get; set; }

        public AppConfig()
        {
            AppConfigController ctrl = new AppConfigController();

            List<AppConfigInfo> li = ctrl.SelectAppConfigs();

            this.Items = new Dictionary<string, string>();

            foreach(AppConfigInfo item in li)
            {
                // Dictionary.Add throws on a repeated key, so construction fails if two stored
                // settings share a name.
                this.Items.Add( item.Name, item.Value );
            }
        }

        public string GetItemValue( string key)
        {
            if( this.Items.ContainsKey( key ) )
            {
                return this.Items[key];
            }

            AppConfigController ctrl = new AppConfigController( );

            ctrl.InsertAppConfig( new AppConfigInfo( key, string.Empty ) );
            this.Items.Add( key, string.Empty );

            return string.Empty;
        }
    }
}
