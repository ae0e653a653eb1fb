using BRINENOR.Frameworks.Validation.EntityFrameworkCorev7;

namespace BRINENOR.Frameworks.Validation.EntityFrameworkCorev8
{
    ///<summary>
    ///<para>Descreve um validador do framework.</para>
    ///</summary>
    public class FrameworkValidator : EntityFrameworkCorev7.FrameworkValidator
    {
        #region Constructors
        ///<summary>
        ///<para>Inicia uma instância da classe <see cref="FrameworkValidator"/>.</para>
        ///</summary>
        public FrameworkValidator()
        { }
        #endregion
    }
}
