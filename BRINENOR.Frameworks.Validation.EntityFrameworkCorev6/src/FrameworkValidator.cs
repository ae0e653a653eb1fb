namespace BRINENOR.Frameworks.Validation.EntityFrameworkCorev6
{
    /// <summary>
    /// Framework用データ登録バリデーションツールクラス
    /// <para>データベースにデータを登録する時のバリデーションを行う</para>
    /// </summary>
    public class FrameworkValidator : EntityFrameworkCorev5.FrameworkValidator
    { 
    }
}
