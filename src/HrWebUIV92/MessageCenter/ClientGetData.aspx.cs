/*
 * Answers small client requests for the custom rule and message screens. Page_Load picks a branch
 * from the source query value, each branch produces one short string, and only that string is
 * written as the body before the response ends. Several branches read a posted XML document and
 * treat its root element's text as a comma-separated list of IDs; they clear XmlResolver so that
 * no external resources are fetched. Replies are mostly "1" or "0", but some branches reply with
 * an exception message or a list of names. An unrecognized source gives an empty body.
 */
using System;
using System.Data;
using System.Xml;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Common.Schedule;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
namespace HrWebUIV92.MessageCenter
{
	/// <summary>
	/// ClientGetData 的摘要说明。
	/// </summary>
	public class ClientGetData : Kingdee.HR.Base.KDBasePage
	{
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			PresiveCustomOwner presiveCusOwner=null;
			string result="";
			switch(Request["source"])
			{
				case("zjyyz"):
					XmlDocument xmldoc=new XmlDocument();
					xmldoc.XmlResolver=null;
					xmldoc.Load(Request.InputStream);
					string ownerId=xmldoc.DocumentElement.InnerText;
					string[] ownerIds=ownerId.Split(',');
					string ownerTemplate=ownerId;
					// The type is matched case-sensitively here, and an unrecognized or missing
					// type counts as employee.
					switch(Request["type"])
					{
						case("position"):
						{
							ownerTemplate="position";
							break;
						}
						case("job"):
						{
							ownerTemplate="job";
							break;
						}
						case("orgunit"):
						{
							ownerTemplate="orgunit";
							break;
						}
						default:
						{
							ownerTemplate="employee";
							break;
						}
					}
					string customRuleID=Request["customRuleID"];
					try
					{
						// Each non-empty ID is saved as its own owner record with a fresh ID, so a
						// list with an empty entry between two IDs saves two records. Any failure,
						// such as a malformed GUID, makes the reply "0", and records saved earlier
						// stay saved. On success the reply stays empty.
						foreach(string id in ownerIds)
						{
							if(id!="")
							{
								presiveCusOwner=new PresiveCustomOwner();
								presiveCusOwner.ID=System.Guid.NewGuid();
								presiveCusOwner.CustomRuleID=new Guid(customRuleID);
								presiveCusOwner.OwnerID=new Guid(id);
								presiveCusOwner.OwnerType=ownerTemplate;
								presiveCusOwner.Save();
							}
						}
						if(result!="")
						{
							this.Session[".Owner"]=result;
						}
					}
					catch
					{
						result="0";
					}
					break;
				case("scyyz"):
					XmlDocument delxmldoc=new XmlDocument();
					delxmldoc.XmlResolver=null;
					delxmldoc.Load(Request.InputStream);
					string delownerId=delxmldoc.DocumentElement.InnerText;
					string[] delownerIds=delownerId.Split(',');
					// Single quotes are doubled in each value, and the trailing 1=2 closes the
					// chain of or terms. IDs x and y give customRuleId='r' and ( OwnerId='x' or
					// OwnerId='y' or 1=2), and an empty list matches no owner.
					string filter=" customRuleId='"+(Request["customRuleID"] ?? "").Replace("'","''")+"' and (";
					try
					{
						foreach(string id in delownerIds)
						{
							if(id!="")
							{
								filter+=" OwnerId='"+id.Replace("'","''")+"' or ";
							}
						}
						filter+=" 1=2)";

						PresiveCustomOwner.DeleteByOwnerid(filter);
					}
					catch(Exception ex)
					{
						result=ex.Message;
					}
					break;
				case("customprevise")://流程功能设置中，点击流程功能项时，查询表或关系还是否存在
					result=CheckRelation();
					break;
				case("deletePreviseItem"):
				{
					result=DeleteItem();
					break;
				}
				case "checkItemNumber":
				{
					result=this.CheckItemNumber();
					break;
				}
				case("TempTransferIn")://把某人加入到临时调入的列表里.
				{
					result=this.InitSession("TempTransferIn");
					break;
				}
				case("CheckItemData")://检查乐单项是否重名或重号.
				{
					result=this.CheckItemData();
					break;
				}
				case("AddOwner"):
				{
					result=this.AddOwner();
					break;
				}
				case("DelOwner"):
				{
					result=this.DelOwner();
					break;
				}
				case("checkSettingParty"):
				{
					result = this.CheckSettingParty();
					break;
				}
				case("testPrevise"):
				{
					result = this.TestPrevise();
					break;
				}
				case("checkRight"):
				{
					result = this.CheckRight();
					break;
				}
				case("checkUnit"):
				{
					result = this.CheckUnit();
					break;
				}
			}
			Response.Clear();
			Response.Write(result);
			Response.End();
		}
		
		/// <summary>
		/// If tableId, relationId or relationType is missing or empty, the reply is "0". Otherwise
		/// the rule's relation check decides between "1" and "0". A malformed value throws from the
		/// Guid constructor or int.Parse rather than returning "0".
		/// </summary>
		private string CheckRelation()
		{
			Guid tableId;
			if(Page.Request["tableId"]!=null&&Page.Request["tableId"].ToString()!=string.Empty)
			{
				tableId=new System.Guid(Page.Request["tableId"].ToString());
			}
			else
			{
				return "0";
			}
			Guid ownerID;
			if(Page.Request["relationId"]!=null && Page.Request["relationId"].ToString()!=string.Empty)
			{
				ownerID=new System.Guid(Page.Request["relationId"].ToString());
			}
			else
			{
				return "0";
			}
			int privseType;
			if(Page.Request["relationType"]!=null&&Page.Request["relationType"].ToString()!=string.Empty)
			{
				privseType=int.Parse(Page.Request["relationType"].ToString()); 
			}
			else
			{
				return "0";
			}

			bool canDo=false;
			PreviseRuleCustom prc = new PreviseRuleCustom();
			canDo=prc.CheckRelation(tableId,ownerID,privseType);
			if(canDo)
			{
				return "1";
			}
			else
			{
				return "0";
			}
		}
		#region 新增方法

		/// <summary>
		/// 删除一个项及其子项.
		/// </summary>
		/// <returns></returns>
		private string DeleteItem()
		{
			string itemID=Request["ItemID"];
			string number=Request["FNumber"];
			// The string from DeleteFolder is returned as the reply, and ItemID must parse as a
			// GUID.
			string str=PresiveCustomRuleType.DeleteFolder(new Guid(itemID));
			return str;
		}
		/// <summary>
		/// 检查编号是否重复
		/// </summary>
		/// <returns></returns>
		private string CheckItemNumber()
		{
			string str=string.Empty;
			return str;
		}

		/// <summary>
		/// 把某些人先加入到Session,再进行后面的动作.
		/// </summary>
		/// <param name="type">Session名</param>
		/// <returns>0失败,1成功.</returns>
		private string InitSession(string type)
		{
			XmlDocument xmldoc=new XmlDocument();
			xmldoc.XmlResolver=null;
			xmldoc.Load(Request.InputStream);
			string param=xmldoc.DocumentElement.InnerText;
			// A body that is blank after trimming replies "0" and stores nothing. Any other type
			// name replies "1" without storing anything.
			if(param.Trim()=="")
			{
				return "0";
			}
			switch(type)
			{
				case("TempTransferIn"):
				{
					Session["TempTransferInEmId"]=param;
					break;
				}
			}
			return "1";
		}

		/// <summary>
		/// 检查乐单项是否重名或重号.
		/// </summary>
		/// <returns></returns>
		private string CheckItemData()
		{
			string itemName=Request["FName"];
			string itemNumber=Request["FNumber"];
			Guid itemClassID=new Guid(Request["FItemClassID"]);
			string oldItemName="";
			string oldItemNumber="";
			// Missing or empty old values are passed on as empty strings.
			if(Request["oldItemName"]!=null&&Request["oldItemName"]!=string.Empty)
			{
				oldItemName=Request["oldItemName"];
			}
			if(Request["oldItemNumber"]!=null&&Request["oldItemNumber"]!=string.Empty)
			{
				oldItemNumber=Request["oldItemNumber"];
			}
			return HRBaseItem.CheckData(itemName,oldItemName,itemNumber,oldItemNumber,itemClassID);			
		}

		/// <summary>
		/// 添加接口人.
		/// </summary>
		/// <returns></returns>
		private string AddOwner()
		{
			XmlDocument xmldoc=new XmlDocument();
			xmldoc.XmlResolver=null;
			xmldoc.Load(Request.InputStream);
			string ownerId=xmldoc.DocumentElement.InnerText;
			string[] ownerIds=ownerId.Split(',');
			string ownerTemplate=ownerId;
			// Unlike the zjyyz branch, the type is lowercased before matching. A missing type
			// makes ToLower throw before the try block.
			switch(Request["type"].ToLower())
			{
				case("position"):
				{
					ownerTemplate="position";
					break;
				}
				case("job"):
				{
					ownerTemplate="job";
					break;
				}
				case("orgunit"):
				{
					ownerTemplate="orgunit";
					break;
				}
				default:
				{
					ownerTemplate="employee";
					break;
				}
			}
			Guid customRuleID=new Guid(Request["ItemID"].ToString());
			PresiveCustomRuleType presiveCusRuleType=new PresiveCustomRuleType();
			try
			{
				// The reply is "1" only when every non-empty ID was added. The first failure
				// replies "0", and earlier additions stay in place.
				foreach(string id in ownerIds)
				{
					if(id!="")
					{
						presiveCusRuleType.AddOwner(customRuleID,new Guid(id),ownerTemplate);
					}
				}
				return "1";
			}
			catch
			{
				return "0";
			}
		}

		/// <summary>
		/// 删除接口人
		/// </summary>
		/// <returns></returns>
		private string DelOwner()
		{
			XmlDocument xmldoc=new XmlDocument();
			xmldoc.XmlResolver=null;
			xmldoc.Load(Request.InputStream);
			string ownerId = xmldoc.DocumentElement.InnerText;
			try
			{
				// The whole comma-separated text goes to DelOwner as a single argument.
				PresiveCustomRuleType.DelOwner(ownerId);
				return "1";
			}
			catch(Exception ex)
			{
				return ex.Message;
			}
		}
		/// <summary>
		/// 检查是否设置了接口人
		/// </summary>
		/// <returns>true:已经设置,false:没有设置.</returns>
		private string CheckSettingParty()
		{
			PreviseRuleCustom p=new PreviseRuleCustom(new Guid(Page.Request["previseRuleId"].ToString()));
			Guid customId=p.ID;
			DataTable dt=PresiveCustomOwner.GetPresiveCustomOwnerList(customId);
			// Replies "0" when the rule already has at least one owner row, and "1" when the table
			// is null or empty.
			if(dt!=null && dt.Rows.Count>0)
			{
				return "0";
			}
			else
			{
				return "1";
			}
		}
		/// <summary>
		/// 测试流程.
		/// </summary>
		/// <returns></returns>
		private string TestPrevise()
		{
			string returnStr="";
			// The reply is "3" when no job has this ID and "2" when its start time is still ahead.
			// It is "1" after a run, or the exception message if resolving or running the job
			// throws.
			JobEntry entry=SimpleSchedulerService.Instance.GetJob(new Guid(Page.Request["jobID"].ToString()));
			if(entry==null)
			{
				return "3";//任务可能已经成功执行或是不存在.
			}
			if(entry.StartAtTime<=DateTime.Now)
			{
				try
				{
					IScheduledJob job = GetScheduledJob(entry.TaskName);
					job.Execute(entry);
					// The job is removed only after Execute returns, so a job that throws stays
					// scheduled.
					SimpleSchedulerService.Instance.RemoveJob(entry);
				}
				catch(Exception e)
				{
					returnStr=e.Message;
					return returnStr;
				}
			}
			else
			{
				return "2";//任务执行时间未到达当前时间,不能测试.
			}
			return "1";//测试流程成功.
		}
		/// <summary>
		/// 通过反射获取实例.
		/// </summary>
		/// <param name="taskName"></param>
		/// <returns></returns>
		private IScheduledJob GetScheduledJob(string taskName)
		{
			// TaskName must be resolvable by Type.GetType, which usually needs an
			// assembly-qualified name. The type needs a public parameterless constructor and must
			// implement IScheduledJob, or the cast throws.
			Type type = Type.GetType(taskName);
			if (type == null)
			{
				throw new Exception("reflector error.not exists is "+taskName);
			}
			IScheduledJob instance = (IScheduledJob) Activator.CreateInstance(type);
			if (instance == null)
			{
				throw new Exception(" createInstance not exists :"+taskName);
			}
			return instance;
		}
		/// <summary>
		/// 校验权限
		/// </summary>
		/// <returns></returns>
		private string CheckRight()
		{
			XmlDocument xmldoc=new XmlDocument();
			xmldoc.XmlResolver=null;
			xmldoc.Load(Request.InputStream);
			string ownerId = xmldoc.DocumentElement.InnerText;
			string[] ownerIds = ownerId.Split(',');
			string rangeCode = "";
			if(Page.Request["rangeCode"]!=null)
			{
				rangeCode = Page.Request["rangeCode"].ToString();
			}
			string errorReturn = "";
			foreach(string empId in ownerIds)
			{
				if(empId!=string.Empty)
				{
					// rangeCode is empty when absent. Each employee outside the range adds their
					// name and a line break, so two failures give two lines. The reply is "1" only
					// when nobody fails.
					bool result = EmployeeWorkInfo.IsEmpInPermissionRange(new Guid(empId),rangeCode);
					if(!result)
					{
						Employee emp = new Employee(new Guid(empId));
						errorReturn += emp.Name + "\r\n";
					}
				}
			}
			if(errorReturn == "")
			{
				return "1";
			}
			else
			{
				return errorReturn;
			}
		}
		/// <summary>
		/// 校验人员范围.
		/// </summary>
		/// <returns></returns>
		private string CheckUnit()
		{
			string unitID=Request.QueryString["unitID"];
			Guid toUnitID = new Guid(unitID);
			OrganizationalUnit unit=OrganizationalUnit.GetOrganizationalUnit(toUnitID);
			string code = unit.Code;
			
			string typeTemp = Request.QueryString["type"].ToString();
			string roleId = "";
			// A missing IsFromRenShiGuanLiUnit flag counts as true. In that case position,
			// employee and org share one role and any other type uses a second; otherwise a third
			// role applies. The chosen role decides which permission ranges are fetched.
			if(this.Session["IsFromRenShiGuanLiUnit"]==null || this.Session["IsFromRenShiGuanLiUnit"].ToString().ToLower()=="true")
			{
				if(typeTemp == "position" || typeTemp == "employee" || typeTemp == "org")
				{
					roleId="AFBE9C24-1F30-4A35-9AEA-0E26AAA8AFFC";//人事模块-基础资料维护-组织编码-新增-人员范围
				}
				else
				{
					roleId="203D5E11-F06B-4EA2-8835-1638C341E534";//人事模块-基础资料维护-组织编码-新增-职位范围
				}
			}
			else
			{
				roleId="7A55A6CB-FCDE-46A4-A98E-E8C53FEC9D33";//薪资模块-人事资料-组织编码-新增-人员范围
			}
			string[] permissionArr = WebUtils.GetUserPermissionRanges(new Guid(roleId));
			// Ranges match by prefix, so a unit coded 01.02 passes under range 01. The first match
			// replies "1", and no match, including an empty range list, replies "0".
			for(int i=0;i<permissionArr.Length;i++)
			{
				if(code.StartsWith(permissionArr[i]))
				{
					return "1";
				}
			}
			return "0";
		}
		#endregion
#region Web 窗体设计器生成的代码
		/// <summary>
		/// Page_Load is attached before base.OnInit runs.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
#endregion
	}
}
