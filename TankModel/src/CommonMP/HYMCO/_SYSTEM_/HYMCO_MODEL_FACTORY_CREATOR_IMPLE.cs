/*
 * Supplies the factory used to create tank models: the single creator class implements
 * HYMCO_MODEL_FACTORY_CREATOR, and its CreateFactory hands back a TankModelFactory typed as the
 * McModelFactory interface.
 */
namespace CommonMP.HYMCO._SYSTEM_
{
    //====================================<HYMCO_MODEL_FACTORY_CREATOR_IMPLE>====================================
    /// <summary>
    /// HYMCOモデルを開発する場合に必要なクラスです。クラス名はこのクラス名(HYMCO_MODEL_FACTORY_CREATOR_IMPLE)
    /// でなければなりません。本クラスを実装することにより、HYMCOはモデルの工場を
    /// 生成することが可能となり、この工場を通じてモデルの生成、パラメータの操作がで
    /// きます。
    /// </summary>
    public class HYMCO_MODEL_FACTORY_CREATOR_IMPLE : HYMCO_MODEL_FACTORY_CREATOR
    {
        //==========<CreateFactory()>==========
        /// <summary>
        /// モデルのを工場を生成することが可能となり、この工場を通じてモデルの生成、パ
        /// ラメータの操作ができます。
        /// </summary>
        public CommonMP.HYMCO.Interface.Model.McModelFactory CreateFactory()
        {
            // Nothing is cached, so each call constructs a separate TankModelFactory instance;
            // callers wanting one shared factory must keep the returned reference themselves.
            return new jp.or.talnonix.TankModel.TankModelFactory();
        }//CreateFactory()

    }//HYMCO_MODEL_FACTORY_CREATOR_IMPLE
    //====================================</HYMCO_MODEL_FACTORY_CREATOR_IMPLE>====================================

}//CommonMP.HYMCO._SYSTEM_
