/*
 * Looks up an evaluation by ID and keeps only its period ID, from which the EvaluationPeriod
 * property builds a period object.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.EvateSystem
{
    /// <summary>
    /// 考评（表EV_Evaluation），属于一个考评期间
    /// </summary>
    public class Evaluation
    {
        private Guid periodId;

        /// <summary>按ID取考评，没有时为null</summary>
        public static Evaluation GetEvaluation(Guid evaluationId)
        {
            object periodId = DbUtils.RunScalarCommand("SELECT PeriodID FROM EV_Evaluation WHERE ID = @id", DbUtils.MakeGuidInParam("id", evaluationId));
            // A null scalar is treated as no matching row, so no Evaluation is created.
            if (periodId == null)
            {
                return null;
            }
            Evaluation evaluation = new Evaluation();
            evaluation.periodId = DbUtils.GetGuidValue(periodId);
            return evaluation;
        }

        /// <summary>考评所属的期间</summary>
        public EvaluationPeriod EvaluationPeriod
        {
            // Builds a new period object on each read; no query runs until GetProcessId is called.
            get { return new EvaluationPeriod(periodId); }
        }
    }
}
