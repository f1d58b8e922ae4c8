/*
 * Supplies the framework's model-factory creator hook; CreateFactory hands back the factory
 * through which the host obtains the dam model.
 */
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYMCO._SYSTEM_;
using CommonMP.HYMCO.Interface.Model;

using jp.or.talnonix.DamConstantRateDischargingModel;

namespace CommonMP.HYMCO._SYSTEM_
{
    // クラス HYMCO_MODEL_FACTORY_CREATOR_IMPLE
    //
    // モデルファクトリを作成するためのクラス
    //------------------------------------------------------------------------------
    public class HYMCO_MODEL_FACTORY_CREATOR_IMPLE : HYMCO_MODEL_FACTORY_CREATOR
    {
        //--------------------------------------------------------------------------
        // メソッド名 CreateFactory
        //
        // 機能概要
        //  モデルファクトリのインスタンスを独自に作成する
        //
        // 戻り値
        //  モデルファクトリのインスタンス
        //-------------------------------------------------------------------------
        public McModelFactory CreateFactory()
        {
            // A fresh factory is built on every call, and no instance is cached or shared between
            // calls.
            return new DamConstantRateDischargingFactory();
        }

    }
} 
