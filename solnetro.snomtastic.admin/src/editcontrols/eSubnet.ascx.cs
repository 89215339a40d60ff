/*
 * Edits a single subnet. Page_Init loads an existing subnet into the form, or only the
 * configuration list when the id is empty. bindMasks builds the mask choices from the IP's class
 * prefix, and GetIPTool turns the chosen list index back into a prefix so the start and end
 * addresses can be computed. Those addresses are recalculated when the IP or the mask changes and
 * stored by SaveItem. Save, Delete and Return each end in a navigation back to "eSubnets".
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using solnetro.snomtastic.data.business;
using solnetro.snomtastic.admin.components;
using solnetro.snomtastic.data;
using solnetro.snomtastic.data.security;
using solnetro.snomtastic.data.ip;

namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eSubnet : EditBase
    {
        #region Properties
        public bool IsNewItem
        {
            // True when the hidden id field is empty or holds Guid.Empty; SaveItem then inserts
            // instead of updating.
            get { return (this.ActiveItemId == Guid.Empty); }
        }

        public Guid ActiveItemId
        {
            get 
            {
                if (this.hfItemId.Value != string.Empty)
                {
                    return new Guid(this.hfItemId.Value);
                }
                else
                {
                    return Guid.Empty;
                }
            }
            set { this.hfItemId.Value = value.ToString(); }
        }
        #endregion

        #region Page Events
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            if (this.ItemId != Guid.Empty)
            {
                this.ActiveItemId = this.ItemId;
            }
            
            if (this.ActiveItemId != Guid.Empty)
            {
                // An existing subnet fills every field, including the configuration list; a new
                // one only needs the list, with nothing selected.
                bindItem();
            }
            else
            {
                bindConfigurationList(Guid.Empty);
            }
        }
        #endregion

        #region Implemented Methods
        private void bindItem()
        {
            SubnetController sc = new SubnetController();
            SubnetInfo si = sc.SelectSubnet(this.ActiveItemId);

            if (si != null)
            {
                // Bind the text fields
                this.lblHeaderRight.Text = si.IP + " - " + si.Mask;
                this.txtIP.Text = si.IP;

                bindMasks(si.Mask);
                this.txtIPStart.Text = si.StartIP;
                this.txtIPEnd.Text = si.EndIP;

                bindConfigurationList(si.ConfigurationId);

            }
        }

        /// <summary>
        /// Item 0 is always the class mask, and the items after it are consecutive prefixes up to
        /// /30. For a class prefix of 24, the list is /24 then /25../30, or /24 then /26../30 when
        /// isFirstSubNetBit is false. GetIPTool relies on this exact order.
        /// </summary>
        private void bindMasks(string mask)
        {
            IPTool tool = new IPTool(txtIP.Text);
            this.ddMasks.Items.Clear();

            // A prefix of -1 gives a single empty item, so no mask can be chosen for that IP.
            if (tool.getNetworkClassPrefix() == -1)
            {
                this.ddMasks.Items.Add(new RadComboBoxItem(""));
            }
            else
            {
                int prefix = tool.getNetworkClassPrefix();
                this.ddMasks.Items.Add(new RadComboBoxItem(tool.getNetworkMaskByPrefix(prefix)));
                prefix = prefix + 1;

                if (!tool.isFirstSubNetBit())
                {
                    prefix = prefix + 1;
                }

                for (int i = prefix; i <= 30; i++)
                {
                    this.ddMasks.Items.Add(new RadComboBoxItem(tool.getNetworkMaskByPrefix(i)));
                }
            }

            // The mask is matched by its text; if it is not in the rebuilt list, nothing is
            // selected.
            if (mask != string.Empty)
            {
                if (this.ddMasks.FindItemByText(mask) != null)
                    this.ddMasks.FindItemByText(mask).Selected = true;
            }

        }

        private void bindConfigurationList(Guid id)
        {
            ConfigurationController cc = new ConfigurationController();
            List<ConfigurationInfo> cl = cc.SelectConfigurations("Name Asc");

            this.ddConfigurations.DataSource = cl;
            this.ddConfigurations.DataTextField = "Name";
            this.ddConfigurations.DataValueField = "ConfigurationId";
            this.ddConfigurations.DataBind();

            // Inserted after DataBind so that binding does not remove it; choosing it saves
            // Guid.Empty as the configuration.
            this.ddConfigurations.Items.Insert(0, new RadComboBoxItem("<None>", (Guid.Empty).ToString()));

            if (id != Guid.Empty)
            {
                if (this.ddConfigurations.Items.FindItemByValue(id.ToString()) != null)
                    this.ddConfigurations.Items.FindItemByValue(id.ToString()).Selected = true;
            }

        }

        private void SaveItem()
        {
            // Nothing is saved or navigated while any validator on the page fails.
            if (Page.IsValid)
            {
                SubnetController sc = new SubnetController();
                SubnetInfo si = new SubnetInfo();
                IPTool tool = GetIPTool(txtIP.Text, this.ddMasks.SelectedIndex);
                string[] ipRange = tool.getNetworkIPRange();

                if (!this.IsNewItem)
                {
                    // An existing subnet is reloaded first, so fields this form does not set keep
                    // their stored values.
                    si = sc.SelectSubnet(this.ActiveItemId);
                }

                si.IP = this.txtIP.Text;
                si.Mask = this.ddMasks.SelectedItem.Text;
                si.StartIP = ipRange[0];
                si.EndIP = ipRange[1];
                // The range ends are stored both as text and as numbers cast to int.
                si.StartInt = (int)tool.IPAddressToNumber(ipRange[0]);
                si.EndInt = (int)tool.IPAddressToNumber(ipRange[1]);
                si.ConfigurationId = new Guid(this.ddConfigurations.SelectedValue); 

                if (this.IsNewItem)
                    sc.InsertSubnet(si);
                else
                    sc.UpdateSubnet(si);

                // For a new subnet, ActiveItemId is still Guid.Empty here, because the hidden
                // field is not updated after the insert.
                this.RaiseNavEvent(this, new NavEventArgs("eSubnets", this.ActiveItemId));

            }
        }

        private void DeleteItem()
        {
            SubnetController sc = new SubnetController();
            // Deletes by the hidden-field id; for a new subnet this is Guid.Empty.
            sc.DeleteSubnet(this.ActiveItemId);

            this.RaiseNavEvent(this, new NavEventArgs("eSubnets", this.ActiveItemId));
        }

        /// <summary>
        /// Turns a mask list index back into a prefix, mirroring bindMasks: index 1 is class
        /// prefix + 1, or + 2 when isFirstSubNetBit is false, e.g. class 24 → /25 or /26.
        /// </summary>
        private IPTool GetIPTool(string ipAddress, int maskIndex)
        {
            IPTool tool = new IPTool(ipAddress);
            // An index of 0 (the class mask) or -1 (no selection) leaves the prefix the tool
            // derived from the address unchanged.
            if (maskIndex > 0)
            {
                // Example: class prefix 24, index 2 and isFirstSubNetBit true give prefix 26,
                // which matches item 2 (/26) in bindMasks.
                int prefix = maskIndex + tool.getNetworkClassPrefix();
                if (maskIndex > 0 && !tool.isFirstSubNetBit())
                    prefix = prefix + 1;

                tool.setNetworkPrefix(prefix);
            }
            return tool;
        }

        #endregion

        #region Event Handlers
        public override void EditBase_ActionEvent(object sender, solnetro.snomtastic.admin.components.ActionClickArgs e)
        {
            switch (e.ActionName)
            {
                case "Save":
                    this.SaveItem();
                    break;
                case "Delete":
                    this.DeleteItem();
                    break;
                case "Return":
                    this.RaiseNavEvent(this, new solnetro.snomtastic.admin.components.NavEventArgs("eSubnets", this.ActiveItemId));
                    break;
            }    
        }
    
        public override List<ActionInfo> ActionList
        {
            get
            {
                //return a list of actions
                List<ActionInfo> al = new List<ActionInfo>();
                al.Add(new ActionInfo("Save", "Save Subnet", "~/images/icons/save.png", "", true, true));
                // The flag passed for Delete is the opposite of IsNewItem, so it differs for a
                // subnet that has no stored record yet.
                al.Add(new ActionInfo("Delete", "Delete Subnet", "~/images/icons/delete.png", "Are you sure you want to delete this subnet", (!this.IsNewItem)));
                al.Add(new ActionInfo("Return", "Return", "~/images/icons/undo.png"));
                return al;
            }
        
        }
    
        #endregion

        protected void txtIP_TextChanged(object sender, EventArgs e)
        {
            // The mask list is rebuilt for the new address with no mask preselected, so an earlier
            // choice is dropped before the range is recomputed.
            bindMasks(String.Empty);

            IPTool tool = GetIPTool(txtIP.Text, this.ddMasks.SelectedIndex); 
            string[] ipRange =  tool.getNetworkIPRange();
            this.txtIPStart.Text = ipRange[0];
            this.txtIPEnd.Text = ipRange[1];
        }
        /// <summary>
        /// Recomputes the start and end addresses from the current IP and the newly chosen mask
        /// index.
        /// </summary>
        protected void ddMasks_SelectedIndexChanged(object o, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            IPTool tool = GetIPTool(txtIP.Text, this.ddMasks.SelectedIndex); 
            string[] ipRange = tool.getNetworkIPRange();
            this.txtIPStart.Text = ipRange[0];
            this.txtIPEnd.Text = ipRange[1];
        }
    }
}
