/*
 * Reuses the declaration-number picker unchanged except for its window caption.
 */
namespace module81
{
	/// <summary>
	/// 从多个证书号中选择一个：与选择报检序号相同的窗口，选中的号码同样在DeclNo中
	/// </summary>
	public class fmSeleCertNo : fmSeleDeclNo
	{
		public fmSeleCertNo()
		{
			this.Text = "选择证书号";
		}
	}
}
