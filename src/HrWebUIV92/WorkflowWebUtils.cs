/*
 * Drives approval workflows for HR and training records from the web tier. It starts a process
 * instance for a business service, advances or sends back the current step when an approver acts,
 * and writes the approved or unapproved state back onto the business record when a run ends. Every
 * start method follows one sequence: look up the service and its process, create the instance,
 * Initiate, Start, complete the start activity as the current user, then notify the participants
 * of the next step. Trans takes back the service-data and activity-instance IDs that the start
 * methods hand to the task messages. GetMessageTitle, OnServiceProcessComplete and
 * OnServiceProcessBreak switch on the same seven service ID strings, and each has a generic
 * default.
 */
using System;
using System.Collections;
using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade.EvateSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Framework = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.BusinessFacade.RCSystem;
using Kingdee.ERP.HRMS.BusinessFacade.TRSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Human;
using Kingdee.ERP.HRMS.WebUI;
using TrainingSystem = Kingdee.ERP.HRMS.BusinessFacade.TrainingSystem;
using KS = Kingdee.ERP.HRMS.Base.Workflow;

namespace HrWebUIV92
{
	/// <summary>
	/// funcDesc：用于组建webui管理工作流的类，详细信息参考说明书。
	/// date：2004-04-01.
	/// </summary>
	public abstract class WorkflowWebUtils
	{
		/// <summary>
		/// 用于启动人力规划的审批流程。
		/// </summary>
		/// <param name="serviceId">业务ID</param>
		/// <param name="employee">主题人员，一般是提交人。</param>
		/// <param name="code">组织单元编码</param>
		/// <param name="callbackDelegate">流程完成时的回调函数委托。</param>
		/// <returns>表示一个新建的审批流程实例。</returns>
		/// <target>
		/// 1. 创建一个审批流程实例；
		/// 2. 启动这个实例；
		/// 3. 执行第一个活动节点的任务；
		/// </target>
		public static ProcessInstance StartHrPlanProcess(string serviceId, Employee employee, string code, CallBackWhenProcessCompleteDelegate callbackDelegate)
		{
			// An unknown service ID fails with ArgumentException before any workflow state is
			// created.
			Service service = ServiceFactory.Instance.GetService(serviceId);
			if (service == null) {
				throw new ArgumentException("serviceId: " + serviceId);
			}

			// The process definition is looked up from both the service and the employee. Null
			// means no process is set up for this service, and the start stops with a
			// WorkflowException.
			Process process = ServiceFactory.Instance.GetProcess(service, employee);
			if (process == null) {
				// 该业务未设置流程。
				throw new WorkflowException(HRResource.GetResource("该业务未设置流程！", "009020033725"));
			}

			// 创建一个流程。
			ProcessInstance processInstance = process.CreateProcessInstance();
			// A start activity is created before Initiate and Start. Afterwards the branch below
			// creates it again only if ActivityInstances came back empty, and otherwise reuses
			// StartActivityInstance.
			ActivityInstance activityInstance = processInstance.CreateStartActivityInstance();

			// 启动流程。
			processInstance.Initiate();
			processInstance.Start(false);

			// 处理节点。
			if (processInstance.ActivityInstances.Count == 0) {
				activityInstance = processInstance.CreateStartActivityInstance();
			} else {
				activityInstance = processInstance.StartActivityInstance;
			}

			// The start activity is worked in the order Init, Active, AddActor, Complete, with the
			// current web user as its actor. It is transited on here only when its definition is
			// AutoFinish.
			activityInstance.Init();
			activityInstance.Active();
			activityInstance.AddActor(WebUtils.CurrentUser);
			activityInstance.Complete();
			if (activityInstance.Definition.FinishMode == AutomationMode.AutoFinish) {
				activityInstance.Trans(true);
			}

			// After the transition, the active activity is the next step. When the process is
			// already complete at this point, callbackDelegate receives the unit code and the
			// current user's ID, and no task is sent.
			activityInstance = processInstance.GetActiveActivityInstance();
			// 流程被完成。
			if (processInstance.IsCompleted) {
				// 处理一下:在此处执行回调函数。
				callbackDelegate(code, WebUtils.CurrentUser.ID);
			} else {
				// 发送消息。
				string title = HRResource.GetResource("请审批[", "009020033726")
					+ OrganizationalUnit.GetOrganizationalUnit(Framework.BaseFramework.ID, code).Name
					+ "]" + HRResource.GetResource("的年度人力规划！", "009020033751");
				// content is an absolute link built from the configured machine name, and url
				// below is the same page path in relative form. Both carry the same UnitCode,
				// ProcessInstanceId and InitiatorId query values.
				string content = HRMSRuntime.DbSetting.MachineName;
				content += "/OrganizationalManage/PositionPlanManage.aspx?UnitCode=" + code;
				content += "&ProcessInstanceId=" + processInstance.Id.ToString();
				content += "&InitiatorId=" + WebUtils.CurrentUser.ID;
				content = "<a href='" + content + "'>" + HRResource.GetResource("请登录系统进行处理", "009020033768") + "</a>";
				string url = "OrganizationalManage/PositionPlanManage.aspx?UnitCode=" + code;
				url += "&ProcessInstanceId=" + processInstance.Id.ToString();
				url += "&InitiatorId=" + WebUtils.CurrentUser.ID;
				// Only the first participant of the first work item receives the task, because the
				// loop breaks at once. With no work items, userId keeps its initial value.
				Guid userId = Guid.Empty;
				foreach (WorkItem item in activityInstance.WorkItems) {
					userId = item.Participants[0].ID;
					break;
				}
				// The single task message carries the HTML link, the relative url and the process
				// instance ID.
				Message.SendTaskForSingle(userId, WebUtils.CurrentUser.ID, title, content, url, processInstance.Id);
			}

			return processInstance;
		}

		/// <summary>
		///  用于启动审批流程
		/// </summary>
		///             1.对于人力资源系统提交的流程
		///             2.对于培训系统要用到的流程
		/// <param name="serviceName">流程名称</param>
		/// <param name="employee">对于人力资源系统的流程要传入提交员工(对于培训系统传System.Guid.NewGuid())</param>
		/// <param name="beginTime">提交时间</param>
		/// <param name="operationTable">业务表</param>
		/// <param name="dataId">业务数据ID</param>
		/// <param name="msgTitle">流程对应的人力资源系统/培训系统数据标题</param>
		/// <param name="path">审批页面的URL</param>
		/// <param name="content">附加到审批页面URL的内容</param>
		/// <returns>表示一个新建的审批流程实例。</returns>
		/// <target>
		/// 1. 创建一个审批流程实例；
		/// 2. 启动这个实例；
		/// 3. 执行第一个活动节点的任务；
		/// </target>
		public static ProcessInstance StartProcess_RC(string serviceName, Employee employee,
			DateTime beginTime,
			string operationTable,
			Guid dataId,
			string msgTitle,
			string path,
			string content)
		{
			// Here the service is looked up by name rather than by ID. The same name later selects
			// the routine in GetOperationDataId.
			Service service = ServiceFactory.Instance.GetService(serviceName);
			if (service == null) {
				throw new ArgumentException("serviceName. " + serviceName);
			}

			Process process = ServiceFactory.Instance.GetProcess(service, employee);
			if (process == null) {
				// 该业务未设置流程。
				throw new WorkflowException(HRResource.GetResource("该业务未设置流程！", "009020033725"));
			}

			// 创建一个新流程实例	
			ProcessInstance processInstance = process.CreateProcessInstance();
			// This is the same start sequence as StartHrPlanProcess: create, Initiate,
			// Start(false), then reuse or recreate the start activity.
			ActivityInstance activityInstance = processInstance.CreateStartActivityInstance();

			// 启动流程。
			processInstance.Initiate();
			processInstance.Start(false);

			// 处理开始活动节点
			if (processInstance.ActivityInstances.Count == 0) {
				activityInstance = processInstance.CreateStartActivityInstance();
			} else {
				activityInstance = processInstance.StartActivityInstance;
			}

			// The start activity is completed as the current user, and it is transited only when
			// its definition is AutoFinish.
			activityInstance.Init();
			activityInstance.Active();
			activityInstance.AddActor(WebUtils.CurrentUser);
			activityInstance.Complete();
			if (activityInstance.Definition.FinishMode == AutomationMode.AutoFinish) {
				activityInstance.Trans(true);
			}

			// activityInstance can be null here when no step is active. ServiceData creation below
			// then falls back to the start activity's definition name.
			activityInstance = processInstance.GetActiveActivityInstance();

			// 服务数据创建:在活动实例是开始节点的时候创建服务数据
			Guid activeGuid = GetOperationDataId(serviceName, Guid.Empty, dataId);
			// ServiceData is created with status 1 and the current step's name. It is set to 2
			// below only when the process has already completed.
			ServiceData serviceData = ServiceDataFactory.Instance.CreateServiceData(processInstance, service, employee, beginTime, (activityInstance != null ? activityInstance.Definition.Name : processInstance.StartActivityInstance.Definition.Name), 1, activeGuid);

			// 判断流程是否已经被完成。
			if (processInstance.IsCompleted) {
				// 人力资源系统中对相应业务状态的修改。
				OnServiceProcessComplete(service.ID.ToString(), dataId, processInstance.StartActivityInstance.Actors[0].ID, string.Empty);
				serviceData.SetStatus(2);
			} else {
				// Each work item gets the same link. The literal @@@ID token is placed in
				// MessageId as is.
				foreach (WorkItem item in activityInstance.WorkItems) {
					string url;

					url = path + "?RowId=" + activeGuid.ToString();

					url += "&MessageId=@@@ID";
					url += "&ActivityInstanceId=" + activityInstance.Id.ToString();
					url += "&OperationTable=" + operationTable;
					url += "&MainDataId=" + serviceData.Id.ToString();
					// Path is URL-encoded because it is itself a URL carried as a query value. The
					// caller's content string is appended raw, with no encoding and no separator
					// added.
					url += "&Path=" + System.Web.HttpContext.Current.Server.UrlEncode(path);

					url += "&dataID=" + dataId.ToString();
					//添加字段消息内容
					url += content; ;

					// The link is wrapped in localized "click here to process the task" text and
					// opens in a new window (target=_blank).
					string href = "<br>";
					href += HRResource.GetResource("单击", "009020033769") + "<a href=\"" + url +
						"\" target=_blank>&nbsp;<span class=\"LinkFont\">" + HRResource.GetResource("此处", "009020033770") +
						"</span>&nbsp;</a>" + HRResource.GetResource("处理任务", "009020033771");

					// Every participant of the work item is messaged with msgTitle from the
					// caller.
					WorkflowUtils.SendMessage(item.Participants, WebUtils.CurrentUser, msgTitle, href);
				}
			}

			return processInstance;
		}

		public static ProcessInstance StartProcess(string serviceName, Employee employee,
			DateTime beginTime,
			string operationTable,
			Guid dataId,
			string msgTitle,
			string path)
		{
			throw new Exception("dd"); //已经不用了
		}

		public static void Trans(Guid activitityInstanceId, Guid mainDataId, String title, string path, string feedback, string operationTable, Guid operationRowId, Guid oldRowId, int bAgree, Guid messageId)
		{
		}

		/// <summary>
		///  用于启动审批流程
		/// </summary>
		///             1.对于人力资源系统提交的流程
		///             2.对于培训系统要用到的流程
		/// <param name="serviceId">业务ID</param>
		/// <param name="employee">提交员工</param>
		/// <param name="beginTime">提交时间</param>
		/// <param name="dataId">对应于人力资源系统的数据ID，可以为Guid.Empty，表示是培训系统的审批流程</param>
		/// <param name="title">流程对应的人力资源系统/培训系统数据标题</param>
		/// <param name="formUrl">审批页面的URL</param>
		public static ProcessInstance StartProcess(string serviceId,
			Employee employee,
			DateTime beginTime,
			Guid dataId,
			string title,
			string formUrl)
		{

			// serviceId must be a GUID string. new Guid throws FormatException on any other text
			// before the service lookup.
			Service service = ServiceFactory.Instance.GetService(new Guid(serviceId));
			if (service == null) {
				throw new ArgumentException("serviceName. " + serviceId);
			}

			Process process = ServiceFactory.Instance.GetProcess(service, employee);
			if (process == null) {
				throw new Exception(HRResource.GetResource("没有定义工作流！", "009020033752"));
			}
			// Only this start method checks first whether the process can be instantiated for the
			// current user. It refuses to start when the check fails; the message says some node
			// has no handler.
			if (!process.IsValidToCreateProcessInstance(Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser)) {
				throw new Exception(HRResource.GetResource("某一个节点没有处理人，流程无法启动！", "009020033753"));
			}

			// 创建一个新流程实例	
			ProcessInstance processInstance = process.CreateProcessInstance();
			ActivityInstance activityInstance = processInstance.CreateStartActivityInstance();

			// 启动流程。
			processInstance.Initiate();
			processInstance.Start(false);

			// 处理开始活动节点
			if (processInstance.ActivityInstances.Count == 0) {
				activityInstance = processInstance.CreateStartActivityInstance();
			} else {
				activityInstance = processInstance.StartActivityInstance;
			}

			activityInstance.Init();
			activityInstance.Active();
			activityInstance.AddActor(WebUtils.CurrentUser);
			activityInstance.Complete();
			if (activityInstance.Definition.FinishMode == AutomationMode.AutoFinish) {
				activityInstance.Trans(true);
			}

			// The following check is on the step after the start node. If it has no pre-assigned
			// actors (PreActors empty), the instance is terminated at once and the business record
			// is reset. No ServiceData is created on that path.
			activityInstance = processInstance.GetActiveActivityInstance();

			//处理人数为0强行终止
			bool ifActorIsEmpty = false;
			if (activityInstance != null) {
				UserCollection preActors = activityInstance.PreActors;
				if (preActors.Count == 0) {
					ifActorIsEmpty = true;
				}
			}

			if (ifActorIsEmpty) {
				processInstance.Terminate();
				title = GetMessageTitle(serviceId, dataId, HRResource.GetResource("未", "009020033754"));
				string content = HRResource.GetResource("申请没有被批准。原因：下一个节点没有处理人，流程强行终止！", "009020033755");

				Guid processId = processInstance.Definition.Id;
				// Receivers are listed for the Failed condition plus default(Conditions). A null
				// or empty list sends the notice to the start activity's actors instead.
				ArrayList receivers = ProcessOverReceiver.ListReceiversOfProcess(processId, new Conditions[] { KS.Conditions.Failed, default(Conditions) });
				if (receivers != null && receivers.Count > 0) {
					foreach (ProcessOverReceiver receiver in receivers) {
						// Each receiver is bound to this instance before its SendMessage call.
						receiver.ProcessInstance = processInstance;
						receiver.SendMessage(title, content, Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser);
					}
				} else {
					Kingdee.ERP.HRMS.Base.Workflow.WorkflowUtils.SendMessage(processInstance.StartActivityInstance.Actors, Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser, title, content);
				}

				OnServiceProcessBreak(serviceId, dataId);

				return processInstance;
			}

			// 服务数据创建
			ServiceData serviceData = ServiceDataFactory.Instance.CreateServiceData(processInstance, service, employee, beginTime, (activityInstance != null ? activityInstance.Definition.Name : processInstance.StartActivityInstance.Definition.Name), 1, dataId);

			// 判断流程是否已经被完成。
			if (processInstance.IsCompleted) {
				// 人力资源系统中对相应业务状态的修改。
				OnServiceProcessComplete(serviceId, dataId, processInstance.StartActivityInstance.Actors[0].ID, string.Empty);
				serviceData.SetStatus(2);
			} else {
				// 通知处理人
				foreach (WorkItem item in activityInstance.WorkItems) {
					// Each work item's participants get an approval task that carries formUrl,
					// dataId, serviceData.Id and the active activity's ID. Trans expects these
					// same IDs back.
					WorkflowUtils.SendApproveTask(item.Participants, WebUtils.CurrentUser.ID, formUrl, title, dataId, serviceData.Id, activityInstance.Id);
				}
			}

			return processInstance;
		}


		/// <summary>
		///  用于处理审批流程中的节点
		/// </summary>
		///             1.对于人力资源系统提交的流程
		///             2.对于培训系统要用到的流程
		/// <param name="activitityInstanceId">活动实例ID</param>
		/// <param name="serviceDataId">服务数据ID</param>
		/// <param name="dataId">对应于人力资源系统的数据ID，可以为Guid.Empty，表示是培训系统的审批流程</param>
		/// <param name="title">流程对应的人力资源系统/培训系统数据标题</param>
		/// <param name="formUrl">审批页面的URL</param>
		/// <param name="feedback">审批意见</param>
		/// <param name="bAgree">0-通过；1-回退；2-不通过</param>
		public static void Trans(Guid activitityInstanceId, Guid serviceDataId, Guid dataId, string title, string formUrl, string feedback, int bAgree)
		{
			// formUrl is required because it is reused in the tasks sent to the next step or to
			// the step a task is sent back to.
			if (formUrl == null || formUrl.Length == 0) {
				throw new ArgumentException("formUrl");
			}

			int preActivityNum;
			string serviceId;
			// serviceId comes from the stored ServiceData rather than from the caller. The status
			// switches below therefore key off the service this run was started with.
			ServiceData serviceData = ServiceDataFactory.Instance.GetServiceData(serviceDataId);
			serviceId = serviceData.Service.ID.ToString();

			ActivityInstance activityInstance = ActivityInstanceFactory.Instance.GetActivityInstance(activitityInstanceId);
			//存储流程的节点数量
			preActivityNum = activityInstance.ProcessInstance.ActivityInstances.Count;

			// An already transited activity means this task was handled before. Redirect with
			// endResponse true ends the response, sending the user to the error page instead of
			// acting twice.
			if (activityInstance.IsTransited) {
				string url = "../../ErrHandle/ErrorInfo.aspx?ErrorText=";
				url += System.Web.HttpContext.Current.Server.UrlEncode(HRResource.GetResource("对不起！您已经处理了该任务，不能再次处理。", "009020033756"));
				System.Web.HttpContext.Current.Response.Redirect(url, true);
				return;
			}

			// 创建一个审批工作单。
			ServiceDataDetail serviceDataDetail = ServiceDataDetailFactory.Instance.GetServiceDataDetail(serviceData.Id, activityInstance.Definition.Id, WebUtils.CurrentUser.ID);
			if (serviceDataDetail == null) {
				serviceDataDetail = ServiceDataDetailFactory.Instance.CreateServiceDataDetail(serviceData, activityInstance.Definition, WebUtils.CurrentUser.ID, preActivityNum, feedback, 2, "", dataId);
			} else {
				// 更新工作单*审批意见和状态。
				serviceDataDetail.Update(feedback, 2, "", dataId);
			}
			// bAgree 0 approves. The current user is added as actor and the activity is completed.
			// It is transited only when it is AutoFinish and not the end activity.
			if (bAgree == 0) {
				//通过
				activityInstance.AddActor(WebUtils.CurrentUser);
				activityInstance.Complete();
				if (activityInstance.Definition.FinishMode == AutomationMode.AutoFinish && !activityInstance.Definition.IsEndActivity) {
					activityInstance.Trans();
				}
				// pi keeps the instance because activityInstance is replaced on the next line.
				ProcessInstance pi = activityInstance.ProcessInstance;
				activityInstance = pi.GetActiveActivityInstance();

				// When no step is active, the handled activity is reloaded by its ID so its
				// process state can be checked.
				if (activityInstance == null) {
					//将活动实例赋为开始节点，避免开始节点回退通过时抛出异常
					activityInstance = ActivityInstanceFactory.Instance.GetActivityInstance(activitityInstanceId);
					// Only a Completed state triggers the business update, status 2 and the
					// Succeed notices. Any other state returns without messages.
					if (activityInstance.ProcessInstance.State == ProcessInstanceState.Completed) {
						OnServiceProcessComplete(serviceId, dataId, activityInstance.ProcessInstance.StartActivityInstance.Actors[0].ID, feedback);
						serviceData.SetStatus(2);

						//消息发送部分
						title = GetMessageTitle(serviceId, dataId, "");
						// Feedback is HTML-encoded because it is placed inside an HTML message
						// body.
						string content = title + "。<br>" + HRResource.GetResource("审批意见：", "009020033760") + "<br>" + System.Web.HttpUtility.HtmlEncode(feedback);

						Guid processId = activityInstance.ProcessInstance.Definition.Id;
						ArrayList receivers = ProcessOverReceiver.ListReceiversOfProcess(processId, new Conditions[] { KS.Conditions.Succeed, default(Conditions) });
						if (receivers != null && receivers.Count > 0) {
							foreach (ProcessOverReceiver receiver in receivers) {
								receiver.ProcessInstance = activityInstance.ProcessInstance;
								receiver.SendMessage(title, content, Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser);
							}
						}
					}
					return;
				}
				//为了处理流程被强行打回的情况,后一步骤没有处理人或由角色创建IWorkItem时也会把该步骤转换为被交互操作节点(IsInsurencd==true)
				activityInstance.InsuranceActive();

				bool ifActorIsEmpty = false;
				if (activityInstance != null) {
					UserCollection preActors = activityInstance.PreActors;
					if (preActors.Count == 0) {
						ifActorIsEmpty = true;
					}
				}

				if (ifActorIsEmpty) {
					pi.Terminate();
					title = GetMessageTitle(serviceId, dataId, HRResource.GetResource("未", "009020033754"));
					string content = HRResource.GetResource("申请没有被批准。原因：下一个节点没有处理人，流程强行终止！", "009020033755");

					Guid processId = pi.Definition.Id;
					ArrayList receivers = ProcessOverReceiver.ListReceiversOfProcess(processId, new Conditions[] { KS.Conditions.Failed, default(Conditions) });
					if (receivers != null && receivers.Count > 0) {
						foreach (ProcessOverReceiver receiver in receivers) {
							receiver.ProcessInstance = pi;
							receiver.SendMessage(title, content, Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser);
						}
					} else {
						Kingdee.ERP.HRMS.Base.Workflow.WorkflowUtils.SendMessage(pi.StartActivityInstance.Actors, Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser, title, content);
					}

					OnServiceProcessBreak(serviceId, dataId);

					return;
				}

				// Participants of the next step get approval tasks under the caller's title. The
				// title is only then replaced by the generated one used for the Succeed notices.
				foreach (WorkItem item in activityInstance.WorkItems) {
					WorkflowUtils.SendApproveTask(item.Participants, WebUtils.CurrentUser.ID, formUrl, title, dataId, serviceData.Id, activityInstance.Id);
				}
				title = GetMessageTitle(serviceId, dataId, "");
				string content2 = title + "。<br>" + HRResource.GetResource("审批意见：", "009020033760") + "<br>" + System.Web.HttpUtility.HtmlEncode(feedback);
				Guid processId2 = activityInstance.ProcessInstance.Definition.Id;
				ArrayList receivers2 = ProcessOverReceiver.ListReceiversOfProcess(processId2, new Conditions[] { KS.Conditions.Succeed, default(Conditions) });
				if (receivers2 != null && receivers2.Count > 0) {
					foreach (ProcessOverReceiver receiver in receivers2) {
						receiver.ProcessInstance = activityInstance.ProcessInstance;
						receiver.SendMessage(title, content2, Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser);
					}
				}
			} else if (bAgree == 1) {
				//回退
				activityInstance.AddActor(Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser);
				// bAgree 1 sends the task back. The current user is recorded as actor and
				// InsuranceTransBack(true) moves the instance to an earlier step. If no step is
				// active afterwards, a WorkflowException is thrown.
				activityInstance.InsuranceTransBack(true);

				ProcessInstance pi = activityInstance.ProcessInstance;
				activityInstance = pi.GetActiveActivityInstance();
				if (activityInstance == null) {
					throw new WorkflowException(HRResource.GetResource("节点回退不成功。", "009020033758"));
				}

				// backTitle is built before the branch, so the start-node return and the
				// mid-process return share the same "not approved" title.
				string backTitle = GetMessageTitle(serviceId, dataId, HRResource.GetResource("未", "009020033754"));
				//回退到开始节点时终止流程
				if (activityInstance.Definition.Id == activityInstance.ProcessInstance.Definition.StartActivity.Id) {
					OnServiceProcessBreak(serviceId, dataId);
					activityInstance.ProcessInstance.Terminate();
					string content3 = HRResource.GetResource("申请没有被批准。", "009020033759") + "<br>";
					content3 = content3 + HRResource.GetResource("审批意见：", "009020033760") + "<br>";
					content3 += System.Web.HttpUtility.HtmlEncode(feedback);

					Guid processId3 = activityInstance.ProcessInstance.Definition.Id;
					ArrayList receivers3 = ProcessOverReceiver.ListReceiversOfProcess(processId3, new Conditions[] { KS.Conditions.Failed, default(Conditions) });
					if (receivers3 != null && receivers3.Count > 0) {
						foreach (ProcessOverReceiver receiver in receivers3) {
							receiver.ProcessInstance = activityInstance.ProcessInstance;
							receiver.SendMessage(backTitle, content3, Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser);
						}
					} else {
						Kingdee.ERP.HRMS.Base.Workflow.WorkflowUtils.SendMessage(activityInstance.ProcessInstance.StartActivityInstance.Actors, Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser, backTitle, content3);
					}
					return;
				}

				//为了处理流程被强行打回的情况,后一步骤没有处理人或由角色创建IWorkItem时也会把该步骤转换为被交互操作节点(IsInsurencd==true)
				activityInstance.InsuranceActive();
				// An empty PreActors list on the step returned to also terminates the instance.
				// The notice names that step as lacking a handler.
				bool ifActorIsEmpty = false;
				if (activityInstance != null) {
					UserCollection preActors = activityInstance.PreActors;
					if (preActors.Count == 0) {
						ifActorIsEmpty = true;
					}
				}
				if (ifActorIsEmpty) {
					pi.Terminate();
					title = GetMessageTitle(serviceId, dataId, HRResource.GetResource("未", "009020033754"));
					string content = HRResource.GetResource("申请没有被批准。原因：当前打回的节点没有处理人，流程强行终止！", "009020033761");
					Guid processId = pi.Definition.Id;
					ArrayList receivers = ProcessOverReceiver.ListReceiversOfProcess(processId, new Conditions[] { KS.Conditions.Failed, default(Conditions) });
					if (receivers != null && receivers.Count > 0) {
						foreach (ProcessOverReceiver receiver in receivers) {
							receiver.ProcessInstance = pi;
							receiver.SendMessage(title, content, Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser);
						}
					} else {
						Kingdee.ERP.HRMS.Base.Workflow.WorkflowUtils.SendMessage(pi.StartActivityInstance.Actors, Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser, title, content);
					}

					OnServiceProcessBreak(serviceId, dataId);
					return;
				}

				// Participants of the step returned to get a new task whose title gains a
				// "returned, please process again" suffix. The instance stays running, and Failed
				// receivers get the feedback under backTitle.
				foreach (WorkItem item in activityInstance.WorkItems) {
					WorkflowUtils.SendApproveTask(item.Participants, WebUtils.CurrentUser.ID, formUrl, title + HRResource.GetResource("被打回，请重新处理！", "009020033762"), dataId, serviceData.Id, activityInstance.Id);
				}
				string msgContent = "";
				Guid processId2;
				{
					msgContent = HRResource.GetResource("申请没有被批准。", "009020033759") + "<br>"
							+ HRResource.GetResource("审批意见：", "009020033760") + "<br>" + System.Web.HttpUtility.HtmlEncode(feedback);
					processId2 = activityInstance.ProcessInstance.Definition.Id;
					;
					ArrayList receivers2 = ProcessOverReceiver.ListReceiversOfProcess(processId2, new Conditions[] { KS.Conditions.Failed, default(Conditions) });
					if (receivers2 != null && receivers2.Count > 0) {
						foreach (ProcessOverReceiver receiver in receivers2) {
							receiver.ProcessInstance = activityInstance.ProcessInstance;
							receiver.SendMessage(backTitle, msgContent, Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser);
						}
					}
				}
			} else if (bAgree == 2) {
				//不通过
				activityInstance.ProcessInstance.Terminate();
				// bAgree 2 rejects outright. The instance is terminated, Failed receivers or the
				// start actors are told, and the record is reset. Any other bAgree value only
				// saves the detail record.
				title = GetMessageTitle(serviceId, dataId, HRResource.GetResource("未", "009020033754"));
				string content = HRResource.GetResource("申请没有被批准。", "009020033759") + "<br>" + HRResource.GetResource("审批意见：", "009020033760") + "<br>";
				content += System.Web.HttpUtility.HtmlEncode(feedback);

				Guid processId = activityInstance.ProcessInstance.Definition.Id;
				ArrayList receivers = ProcessOverReceiver.ListReceiversOfProcess(processId, new Conditions[] { KS.Conditions.Failed, default(Conditions) });
				if (receivers != null && receivers.Count > 0) {
					foreach (ProcessOverReceiver receiver in receivers) {
						receiver.ProcessInstance = activityInstance.ProcessInstance;
						receiver.SendMessage(title, content, Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser);
					}
				} else {
					Kingdee.ERP.HRMS.Base.Workflow.WorkflowUtils.SendMessage(activityInstance.ProcessInstance.StartActivityInstance.Actors, Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser, title, content);
				}

				OnServiceProcessBreak(serviceId, dataId);
			}
			return;
		}

		/// <summary>
		/// The title is built per service ID. The matching case loads the business record from
		/// dataId for its name, then appends the current user's name, an "approve" word, partTitle
		/// and a "passed" suffix. Callers pass the localized "not" as partTitle for rejection
		/// notices, or an empty string for approvals.
		/// </summary>
		public static string GetMessageTitle(string serviceId, Guid dataId, string partTitle)
		{
			string userName = Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser.Owner.Name;
			string ret;
			// ToUpper makes the match case-insensitive. Callers such as Trans pass Guid.ToString()
			// output, which is lower-case.
			switch (serviceId.ToUpper()) {
				case "B8EB5BF4-6EA4-4D4C-885D-A0291BDDBB48":
					//"人力规划："
					HRPlan plan = new HRPlan(dataId);
					ret = HRResource.GetResource("人力规划：", "009020033738") + plan.Name + " " + userName
						+ HRResource.GetResource("审批", "009020033750")
						+ partTitle
						+ HRResource.GetResource("通过", "009020033764");
					break;
				case "2260C7D0-9A6B-4905-A277-31DCAC29E4E1":
					//"部门用工申请："
					ReqPosition reqPos = new ReqPosition(dataId);
					// For ReqType 2 the title has no unit prefix. Other types put the
					// organizational unit name first. Both use reqPos.PositionName.
					if (reqPos.ReqType == 2) {
						string posName = reqPos.PositionName;
					} else {
						Position pos = new Position(reqPos.PositionID);
						string posName = pos.Name;
					}
					ret = HRResource.GetResource("部门用工申请：", "009020033741")
						+ ((reqPos.ReqType == 2) ? "" : OrganizationalUnit.GetOrganizationalUnit(reqPos.UnitID).Name + HRResource.GetResource("的", "009020033546"))
						+ reqPos.PositionName + HRResource.GetResource("职位", "009020033765")
						+ userName
						+ HRResource.GetResource("审批", "009020033750")
						+ partTitle
						+ HRResource.GetResource("通过！", "009020033727");
					break;
				case "063CC463-F5B4-4865-ADD7-963206A57EE8":
					//"招聘计划："
					RecruitPlan rp = new RecruitPlan(dataId);
					ret = HRResource.GetResource("招聘计划：", "009020033743") + rp.Name + " " + userName
						+ HRResource.GetResource("审批", "009020033750")
						+ partTitle
						+ HRResource.GetResource("通过！", "009020033727");
					break;
				case "060A37FE-E993-49AB-A382-DFCAFF8EAD86":
					//"培训申请："
					TrainApplication app = new TrainApplication(dataId);
					ret = HRResource.GetResource("个人培训申请：", "009020033766") + app.Name + " " + userName
						+ HRResource.GetResource("审批", "009020033750")
						+ partTitle
						+ HRResource.GetResource("通过！", "009020033727");
					break;
				case "847AE1BB-F261-4C74-B2DB-766812011B2C":
					//"培训活动：" 的总结
					TrainActivity act = new TrainActivity(dataId);
					ret = HRResource.GetResource("培训活动：", "009020033728") + act.Name + HRResource.GetResource("的总结", "009020033767") + userName
						+ HRResource.GetResource("审批", "009020033750")
						+ partTitle
						+ HRResource.GetResource("通过！", "009020033727");
					break;
				case "1C879F98-047A-4F52-9169-A2735DDE5EE6":
					//"培训活动："
					act = new TrainActivity(dataId);
					ret = HRResource.GetResource("培训活动：", "009020033728") + act.Name
						+ " " + userName
						+ HRResource.GetResource("审批", "009020033750")
						+ partTitle
						+ HRResource.GetResource("通过！", "009020033727");
					break;
				case "CC23E83E-4E41-42B1-82BA-4C113949D92E":
					//"培训规划："
					TrainPlan tp = new TrainPlan(dataId);
					ret = HRResource.GetResource("培训规划：", "009020033729") + tp.Name + " " + userName
						+ HRResource.GetResource("审批", "009020033750")
						+ partTitle
						+ HRResource.GetResource("通过！", "009020033727");
					break;
				// An unmatched service ID gives only the user name, the approve word, partTitle
				// and the suffix.
				default:
					ret = userName
						+ HRResource.GetResource("审批", "009020033750")
						+ partTitle
						+ HRResource.GetResource("通过！", "009020033727");
					break;
			}
			return ret;
		}

		/// <summary>
		/// An already transited activity counts as handled. Otherwise only the first actor's detail
		/// record is checked, and node status 2 or 3 counts as handled. No actors, or no detail
		/// record, gives false.
		/// </summary>
		public static bool IsDealed(Guid activitityInstanceId, Guid mainDataId)
		{
			ActivityInstance activityInstance = ActivityInstanceFactory.Instance.GetActivityInstance(activitityInstanceId);
			if (activityInstance.IsTransited) {
				return true;
			}
			if (activityInstance.Actors.Count == 0) {
				return false;
			}
			User actor = activityInstance.Actors[0];

			ServiceDataDetail serviceDataDetail = ServiceDataDetailFactory.Instance.GetServiceDataDetail(mainDataId, activityInstance.Definition.Id, actor.ID);
			if (serviceDataDetail == null) {
				return false;
			}

			// 已通过或者拒绝过的即为已经被处理过。
			if (serviceDataDetail.NodeStatus == 2 || serviceDataDetail.NodeStatus == 3) {
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// The process is found through the evaluation's period and that period's process ID.
		/// </summary>
		public static Process GetEvaluationProcess(Guid evaluationId)
		{
			Evaluation evaluation = Evaluation.GetEvaluation(evaluationId);

			Guid processId = evaluation.EvaluationPeriod.GetProcessId() ;

			return ProcessFactory.Instance.GetProcess(processId);
		}

		/// <summary>
		/// 根据业务名称的不同转换不同的Guid
		/// </summary>
		/// <param name="serviceName"></param>
		/// <param name="rowId"></param>
		/// <param name="dataId"></param>
		/// <returns></returns>
		public static Guid GetOperationDataId(string serviceName, Guid rowId, Guid dataId)
		{
			// Service names are compared with localized resource text, so a match depends on the
			// current language's strings. The first equal name picks the routine, and the plan and
			// summary approval names share TR_PlanCopy. An unmatched name returns Guid.Empty.
			if (serviceName == HRResource.GetResource("培训规划审批", "009020033730")) {
				return TrainingSystem.ActivityBase.TR_ProgramCopy(rowId, dataId);
			} else if (serviceName == HRResource.GetResource("培训计划审批", "009020033731")) {
				return TrainingSystem.ActivityBase.TR_PlanCopy(rowId, dataId);
			} else if (serviceName == HRResource.GetResource("培训总结审批", "009020033732")) {
				return TrainingSystem.ActivityBase.TR_PlanCopy(rowId, dataId);
			} else if (serviceName == HRResource.GetResource("培训需求审批", "009020033733")) {
				return TrainingSystem.ActivityBase.TR_RequirementCopy(rowId, dataId);
			} else if (serviceName == HRResource.GetResource("个人外出培训审批", "009020033734")) {
				return TrainingSystem.ActivityBase.TR_PersonalCopy(rowId, dataId);
			} else if (serviceName == HRResource.GetResource("人力规划审批", "009020033735")) {
				return TrainingSystem.ActivityBase.RC_ComRmAppCopy(rowId, dataId);
			} else if (serviceName == HRResource.GetResource("临时用工申请审批", "009020033736")) {
				return TrainingSystem.ActivityBase.RC_DeptRequirementApplicationCopy(rowId, dataId);
			} else if (serviceName == HRResource.GetResource("招聘计划审批", "009020033737")) {
				return TrainingSystem.ActivityBase.RC_RecruitPlanCopy(rowId, dataId);
			}
			return Guid.Empty;
		}

		/// <summary>
		/// The definition's variants are scanned for the one named GetVariantName(level), and its
		/// instance on processInst is returned. The result is null when no variant name matches.
		/// </summary>
		public static VariantInstance GetRcruitProcessVariantInstance(ProcessInstance processInst, int level)
		{
			VariantCollection variantCollection = ProcessVariantFactory.Instance.GetProcessVariantList(processInst.Definition);
			VariantInstance varIns;
			foreach (ProcessVariant variant in variantCollection) {
				if (GetVariantName(level) == variant.Name) {
					varIns = ProcessVariantInstanceFactory.Instance.GetProcessVariantInstance(processInst, variant);
					return varIns;
				}
			}
			return null;
		}

		/// <summary>
		/// 培训活动审批流程通过的处理
		/// </summary>
		/// <param name="obj">obj[0]为培训活动ID</param>
		private static void DoTrainActivityApp(params Object[] obj)
		{
			// obj[0] is turned into a Guid through ToString. OnServiceProcessComplete runs this
			// method through RunInTransaction with dataId as the only argument.
			Guid activityID = new Guid(obj[0].ToString());
			TrainActivity activity = new TrainActivity(activityID);

			DataTable dtActAllClass = TrainActivityClass.GetItemList(activityID.ToString(), "");
			// A new training note is saved for each planned participant of each class, with
			// attended flag 1, note status 0, and the class's planned dates and types. Each note
			// gets a fresh ID, so a second run adds a second set.
			for (int i = 0; i < dtActAllClass.Rows.Count; i++) {
				Guid actClassID = new Guid(dtActAllClass.Rows[i]["Id"].ToString());
				Guid classID = new Guid(dtActAllClass.Rows[i]["ClassId"].ToString());
				TrainActivityClass actClass = new TrainActivityClass(actClassID);
				//计划集体员工列表
				DataTable dtParticipators = ClassParticipator.GetEmployeeListByActivityClass(actClassID);
				for (int j = 0; j < dtParticipators.Rows.Count; j++) {
					Guid empID = new Guid(dtParticipators.Rows[j]["EmployeeId"].ToString());
					EmpTrainNote note = new EmpTrainNote();
					note.ID = System.Guid.NewGuid();
					note.EmployeeID = empID;
					note.ActivityID = activityID;
					note.ClassID = classID;
					note.CreateDate = DateTime.Now;
					note.HasAttended = 1;
					note.StartDate = actClass.PlanStartDate;
					note.EndDate = actClass.PlanEndDate;
					note.NoteStatus = 0;
					note.ClassType = actClass.ClassCharacter;
					note.TrainType = actClass.TrainCharacter;
					note.Save();
				}
			}
			// The activity is marked Audited with the current time as approval date only after all
			// notes are saved.
			activity.RunStatus = (int)TrainingSystem.ActivityStatus.Audited;
			activity.ApproveDate = DateTime.Now;
			activity.Save();
		}

		/// <summary>
		/// 当工作流已经完成后，执行该方法。主要是修改现在数据的状态。
		/// </summary>
		/// <param name="serviceId">业务ID</param>
		/// <param name="dataId">工作流要审批的业务数据的ID</param>
		/// <param name="applicantId">申请人ID</param>
		/// <param name="feedback">审批意见</param>
		public static void OnServiceProcessComplete(string serviceId, Guid dataId, Guid applicantId, string feedback)
		{
			// The approved state is set on the business record matched by the service ID, and a
			// title and body are chosen. Both are then sent to the single applicant.
			string msgTitle, msgContent;
			switch (serviceId.ToUpper()) {
				case "B8EB5BF4-6EA4-4D4C-885D-A0291BDDBB48":
					//"人力规划："
					HRPlan plan = new HRPlan(dataId);
					msgTitle = HRResource.GetResource("人力规划：", "009020033738") + plan.Name + HRResource.GetResource("已经通过", "009020033739");
					msgContent = HRResource.GetResource("人力规划：", "009020033738") + plan.Name + HRResource.GetResource("已经通过，请按计划执行！", "009020033740");
					//人力资源规划中的职位状态改变;
					HRPlanPositionCollection pos = new HRPlanPositionCollection(dataId);
					// Every position of the HR plan is approved and saved before the plan itself,
					// which also gets ApproveDate.
					foreach (HRPlanPosition position in pos) {
						position.ApproveStatus = (int)(ApproveStatus.Approved);
						position.Save();
					}
					plan.ApproveStatus = (int)(ApproveStatus.Approved);
					plan.ApproveDate = DateTime.Now;
					plan.Save();
					break;
				case "2260C7D0-9A6B-4905-A277-31DCAC29E4E1":
					//"部门用工申请："
					ReqPosition reqPos = new ReqPosition(dataId);
					// For ReqType 2 the title omits the unit, matching GetMessageTitle.
					if (reqPos.ReqType == 2) {
						string posName = reqPos.PositionName;
					} else {
						Position position = new Position(reqPos.PositionID);
						string posName = position.Name;
					}

					msgTitle = HRResource.GetResource("部门用工申请：", "009020033741")
						+ ((reqPos.ReqType == 2) ? "" : (OrganizationalUnit.GetOrganizationalUnit((reqPos.UnitID)).Name + HRResource.GetResource("的", "009020033546")))
						+ reqPos.PositionName + HRResource.GetResource("职位已经通过！", "009020033742");
					msgContent = msgTitle;
					reqPos.ApproveStatus = (int)ApproveStatus.Approved;
					reqPos.Save();
					break;
				case "063CC463-F5B4-4865-ADD7-963206A57EE8":
					RecruitPlan rp = new RecruitPlan(dataId);
					rp.ApproveDate = DateTime.Now;
					rp.ApproveStatus = (int)ApproveStatus.Approved;
					rp.Save();
					msgTitle = HRResource.GetResource("招聘计划：", "009020033743") + rp.Name + HRResource.GetResource("审批已经通过", "009020033748");
					msgContent = msgTitle;
					break;
				case "060A37FE-E993-49AB-A382-DFCAFF8EAD86":
					//"培训申请："
					TrainApplication.UpdateStatus(dataId.ToString(), 2);
					msgTitle = HRResource.GetResource("培训审批已经通过！", "009020033744");
					msgContent = msgTitle;
					break;
				case "847AE1BB-F261-4C74-B2DB-766812011B2C":
					//"培训总结："
					ActivitySummary.UpdateStatus(dataId.ToString(), 2);
					msgTitle = HRResource.GetResource("培训总结审批已经通过！", "009020033745");
					msgContent = msgTitle;
					break;
				case "1C879F98-047A-4F52-9169-A2735DDE5EE6":
					//"培训活动："	[通过]
					// 将通过的活动处理改为独立事务
					RunInTransaction runTran = new RunInTransaction();
					RunInTransactionWithParamsDelegate runDel = new RunInTransactionWithParamsDelegate(DoTrainActivityApp);
					runTran.Run(runDel, dataId);
					msgTitle = HRResource.GetResource("培训活动审批已经通过！", "009020033746");
					msgContent = msgTitle;
					break;
				case "CC23E83E-4E41-42B1-82BA-4C113949D92E":
					//"培训规划：" [通过]
					TrainPlan.UpdateStatus(dataId, 2);
					msgTitle = HRResource.GetResource("培训规划审批已经通过！", "009020033747");
					msgContent = msgTitle;
					break;
				default:
					// An unknown service changes no data and uses the HTML-encoded feedback as the
					// message body.
					msgTitle = HRResource.GetResource("审批已经通过", "009020033748"); ;
					msgContent = System.Web.HttpUtility.HtmlEncode(feedback);
					break;
			}
			//向申请人发送消息
			UserCollection bcPlans = new UserCollection();
			bcPlans.Add(Kingdee.ERP.HRMS.BusinessFacade.UserSystem.UserFactory.Instance.GetUser(applicantId));
			Kingdee.ERP.HRMS.BusinessFacade.MessageSystem.Message.SendMessages(bcPlans, Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser.ID, msgTitle, msgContent);
		}

		/// <summary>
		/// 当工作流已经被打回后，执行该方法。主要是修改现在数据的状态。
		/// </summary>
		/// <param name="serviceId">业务ID</param>
		/// <param name="dataId">工作流要审批的业务数据的ID</param>
		public static void OnServiceProcessBreak(string serviceId, Guid dataId)
		{
			// This mirrors the completion switch for the not-approved outcome. Records with
			// ApproveStatus get Unapproved, UpdateStatus-based training records get 3, and the
			// training activity returns to Unaudited. No message is sent here, and unknown IDs
			// change nothing.
			switch (serviceId.ToUpper()) {
				case "B8EB5BF4-6EA4-4D4C-885D-A0291BDDBB48":

					//"人力规划："
					//人力资源规划中的职位状态改变;
					HRPlan plan = new HRPlan(dataId);
					// The HR plan's positions are set to Unapproved along with the plan, without
					// touching ApproveDate.
					HRPlanPositionCollection pos = new HRPlanPositionCollection(dataId);
					foreach (HRPlanPosition position in pos) {
						position.ApproveStatus = (int)(ApproveStatus.Unapproved);
						position.Save();
					}
					plan.ApproveStatus = (int)(ApproveStatus.Unapproved);
					plan.Save();
					break;
				case "2260C7D0-9A6B-4905-A277-31DCAC29E4E1":
					//"部门用工申请："
					ReqPosition reqPos = new ReqPosition(dataId);
					reqPos.ApproveStatus = (int)(ApproveStatus.Unapproved);
					reqPos.Save();
					break;
				case "063CC463-F5B4-4865-ADD7-963206A57EE8":
					//"招聘计划："
					RecruitPlan rp = new RecruitPlan(dataId);
					rp.ApproveStatus = (int)(ApproveStatus.Unapproved);
					rp.Save();
					break;
				case "060A37FE-E993-49AB-A382-DFCAFF8EAD86":
					//"培训申请："
					TrainApplication.UpdateStatus(dataId.ToString(), 3);
					break;
				case "847AE1BB-F261-4C74-B2DB-766812011B2C":
					ActivitySummary.UpdateStatus(dataId.ToString(), 3);
					break;
				case "1C879F98-047A-4F52-9169-A2735DDE5EE6":
					//"培训活动："
					TrainActivity act = new TrainActivity(dataId);
					act.RunStatus = (int)(TrainingSystem.ActivityStatus.Unaudited);
					act.Save();
					break;
				case "CC23E83E-4E41-42B1-82BA-4C113949D92E":
					//"培训规划："
					TrainPlan.UpdateStatus(dataId, 3);
					break;
				default:
					break;
			}
		}
		private static string GetVariantName(int index)
		{
			if (index == 0) {
				return HRResource.GetResource("人力资源主管", "009020033749");
			}
			return "@@第 " + index.ToString() + " 面试人";
		}
	}
}
