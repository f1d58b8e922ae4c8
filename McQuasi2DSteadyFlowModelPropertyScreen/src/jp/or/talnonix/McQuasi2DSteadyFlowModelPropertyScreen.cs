/*
 * Property screen for the quasi-2D steady flow model, whose override builds the detail form and
 * titles it with the model name.
 */
using CommonMP.HYMCO.CoreOptions.McViewer.DotNetViewer;

namespace jp.or.talnonix
{
	public class McQuasi2DSteadyFlowModelPropertyScreen : McDotNetModelCellPropertyScreenBase
	{
		#region ******** public メソッド ********

		public McQuasi2DSteadyFlowModelPropertyScreen()
		{
		}

		//********************************************************************
		public override McDotNetModelCellPropertyDetailBaseForm CreatePropertyDetailForm()
		{
			McQuasi2DSteadyFlowModelPropertyDetailForm csForm = new McQuasi2DSteadyFlowModelPropertyDetailForm();

			// The window caption is the ToString result of MODEL_NAME.
			csForm.Text = McQuasi2DSteadyFlowModelDefine.MODEL_NAME.ToString();

			return csForm;
		}

		#endregion ********* 抽象クラスの実装 *********

	}
}
