/*
 * Table model that turns each SoftwareDetail template into a row of cells: name link, optional
 * manager (VMS) column, type, scenario image name, generation number and an edit button.
 * displayVMS decides whether the manager column is present, which shifts every later column by
 * one. fromPage and parentId are passed along in the links that the name and edit cells open.
 */
using System;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using Resources;
using WebConsole.Serialize;

namespace WebConsole.Web.Util
{
    class TemplateListTableModel : SSCTableModel
    {
        private string fromPage = null;
        private Guid parentId = Guid.Empty;

        /// <summary>
        /// Specify true to display VMS and typeof PM.
        /// Specify false to display type of software and typeof VM.
        /// </summary>
        private bool displayVMS = true;

        public TemplateListTableModel(int columnCount, bool displayVMS,
            string fromPage, Guid parentId)
            : base(columnCount)
        {
            this.displayVMS = displayVMS;
            this.fromPage = fromPage;
            this.parentId = parentId;
        }

        /// <summary>
        /// With displayVMS true the columns are 0 name, 1 manager, 2 type, 3 image, 4 generation, 5
        /// edit. With false they are 0 name, 1 type, 2 image, 3 generation, 4 edit. Any other
        /// column, including 5 when displayVMS is false, returns null. obj is read as a
        /// SoftwareDetail; the builders dereference it, so any other type fails there.
        /// </summary>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = null;
            SoftwareDetail usefulVM = obj as SoftwareDetail;

            switch (column)
            {
                case 0:
                    cell = CreateNameCell(usefulVM);
                    break;

                case 1:
                    if (displayVMS)
                    {
                        cell = CreateVMSCell(usefulVM);
                    }
                    else
                    {
                        cell = CreateTypeCell(usefulVM);
                    }
                    break;

                case 2:
                    if (displayVMS)
                    {
                        cell = CreateTypeCell(usefulVM);
                    }
                    else
                    {
                        cell = CreateImageCell(usefulVM);
                    }
                    break;

                case 3:
                    if (displayVMS)
                    {
                        cell = CreateImageCell(usefulVM);
                    }
                    else
                    {
                        cell = CreateGenerationNumberCell(usefulVM);
                    }
                    break;

                case 4:
                    if (displayVMS)
                    {
                        cell = CreateGenerationNumberCell(usefulVM);
                    }
                    else
                    {
                        cell = CreatePropertyCell(usefulVM);
                    }
                    break;

                case 5:
                    if (displayVMS)
                    {
                        cell = CreatePropertyCell(usefulVM);
                    }
                    break;

            }
            return cell;
        }

        private SSCTableCell CreateNameCell(SoftwareDetail template)
        {
            string actionUrl = "Resource/Software/TemplateDetail.aspx";
            string actionHandle = "Resource/Software/Action/TemplateDetailAction.aspx";

            // Builds the body of a JavaScript object literal, such as action:'show',id:'…',
            // viewname : 'Virtual', parentid:'…'. Both ids use N format, and parentid is the
            // parentId given to the constructor.
            string actionParam = string.Format("action:'show',"
                    + "id:'{0}', viewname : '{1}', parentid:'{2}'",
                    template.Identifier.ToString("N"),
                    "Virtual",
                    parentId.ToString("N"));

            // Doubled braces are literal braces in string.Format, so this yields
            // {parameters:{…},actionParameters:{…}} with the same argument text in both places.
            string parameters = string.Format(
                    "{{parameters:{{{0}}},actionParameters:{{{1}}}}}",
                    actionParam, actionParam);

            // The link runs openSettingView with the detail page, its action handler and the
            // parameters object.
            string linkUrl = string.Format(
                        "javascript:openSettingView('{0}','{1}',{2});",
                        actionUrl, actionHandle, parameters);

            // The icon is chosen from the template's Type; the name is the text and also the sort
            // value.
            string imgSrc = ScenarioUtility.GetScenarioImage(template.Type);
            SSCTableCell cell = SSCTableCell.CreateImageLinkCell(
                    template.Name, linkUrl, imgSrc, template.Name, template.Name);
            cell.SetSortValue(template.Name);

            return cell;
        }

        private SSCTableCell CreateVMSCell(SoftwareDetail template)
        {
            SSCTableCell cell = new SSCTableCell();

            cell.text = template.ManagerName;
            cell.title = template.ManagerName;
            cell.SetSortValue(cell.text);
            cell.type = "text";

            return cell;
        }

        private SSCTableCell CreateTypeCell(SoftwareDetail template)
        {
            string type = ScenarioUtility.GetSoftwareType(template.Type, true);
            SSCTableCell cell = SSCTableCell.CreateTextCell(type);
            cell.SetSortValue(type);
            return cell;
        }

        private SSCTableCell CreateImageCell(SoftwareDetail template)
        {
            // A template with no scenario image shows an empty name and sorts as the empty string.
            string image = template.ScenarioImage == null ? string.Empty : template.ScenarioImage.Name;
            SSCTableCell cell = SSCTableCell.CreateTextCell(image);

            cell.title = image;
            cell.SetSortValue(image);

            return cell;
        }

        private SSCTableCell CreateGenerationNumberCell(SoftwareDetail template)
        {
            // No scenario image counts as generation 0, so it displays like an explicit 0. The
            // text becomes Symbol_None, but the sort value stays the number 0, so such rows sort
            // with the lowest numbers.
            int val = template.ScenarioImage == null ? 0 : template.ScenarioImage.GenerationNumber;

            // zero indicate invalid value
            string gn = val == 0 ? Messages.Symbol_None : val.ToString();
            SSCTableCell cell = SSCTableCell.CreateNumberCell(gn);

            cell.SetSortValue(val);

            return cell;
        }

        private SSCTableCell CreatePropertyCell(SoftwareDetail template)
        {
            SSCTableCell cell = new SSCTableCell();
            cell.type = "image";
            string objectUrl = "Virtual/TemplateSetting.aspx";
            string actionHandle = "Virtual/Action/TemplateSettingAction.aspx";
            // Opens the setting page in showforedit mode. fromPage fills the from field, and a
            // null fromPage formats as an empty string, giving from:''.
            string actionParam = "action:'showforedit',id:'{0}',parentid:'{1}',from:'{2}'";
            actionParam = string.Format(actionParam,
                template.Identifier.ToString("N"),
                parentId.ToString("N"), fromPage);

            string parameters = string.Format(
                    "{{parameters:{{{0}}},actionParameters:{{{1}}}}}",
                    actionParam, actionParam);

            cell.onclick = string.Format(
                        "javascript:openSettingView('{0}','{1}',{2});",
                        objectUrl, actionHandle, parameters);
            // The cell shows the property image, with the edit button text as its alt text.
            cell.src = Images.Img_Property;
            cell.alt = Messages.Button_Edit;

            return cell;
        }
    }
}
