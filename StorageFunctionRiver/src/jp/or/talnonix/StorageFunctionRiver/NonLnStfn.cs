/*
 * Computes one time step of nonlinear storage-function river routing. From the previous outflow
 * and the inflows at both ends of the step, it finds the end-of-step outflow and storage. nlsf
 * bisects on a trial outflow Q and turns each trial into storage with stable and qtos on the
 * piecewise curve S = k·Q^p − tl·Q. The continuity equation then gives an implied outflow Q2, and
 * the bracket halves until Q2 and Q agree. A positive tl adds per-segment caps on storage and
 * outflow.
 */
using System;
using System.Linq;
using System.Text;

namespace jp.or.talnonix.StorageFunctionRiver
{
    public class NonLnStfn
    {
        /*非線形貯留関数として、
         * 下記サブルーチンを用いて、q(時間がtkの場合)を求める。
         * 
         * 引数一覧
         * sk[] ...k-nl
         * p[]..p-nl
         * tl..tl
         * qlim..ql-nl
         * nlim...parametar-num(パラメータ数)
         * sx...貯留高（前時刻）ss-pre
         * qinx...流入（t） qin-tk
         * qinxx...流入（t+tk）qin-ntk
         * qoutx...流出（前時刻）q-pre
         * sxx...貯留高(t+tk) ss-ntk
         * qoutxx...流出（q）q-ntk
         * 
         * dtkの型は、Double型。
         * 
         * 
         */


        public int nlsf(Double dtk,Double[] sk,Double[] p,Double tl,Double[] qlim, long nlim,Double sx,Double qinx,Double qinxx,Double qoutx,ref Double sxx,ref Double qoutxx)
        {

            // Collects one line per bisection pass; it is printed to the console only when the
            // pass limit is exceeded, just before -1 is returned.
            StringBuilder sb = new StringBuilder();

            // At most 100 passes; the loop stops once the trial and implied outflows differ by no
            // more than DELQ.
            long LKOMAX = 100;
            double DELQ = 0.01;

            double S = 0;
            long LSUG = 0;
            double QLOW = 0;
            double Q = 0;

            double QHGH = 0;
            double Q2 = 0;

            long lck = 0;
            double S1;

            
            long l;

            

            // Sized by sk rather than nlim; these arrays are filled only in the tl > 0 branch and
            // stay zero otherwise.
            double[] ak = new double[sk.GetLength(0)];
            double[] al = new double[sk.GetLength(0)];

            long mq = 0;

            double[] e=new double[sk.GetLength(0)];

            // When the first k or p is near zero, outflow equals inflow and the storage output is
            // zero.
            if (Math.Abs(sk[0]) < 0.0001 || Math.Abs(p[0]) < 0.0001)
            {
                //***** 定常の場合の処理の修正 *****
                qoutxx = qinxx;
                sxx = 0;
                return 0;
            }

            if (tl <= 0.0)
            {
                //***** 解析と互換する場合の箇所の復活 *****
                QLOW = 0.0;

                // The bracket runs from 0 to twice the largest of the two inflows and the previous
                // outflow. For example, qinx 10, qinxx 20 and qoutx 8 give QHGH 40 and a first
                // trial of 20.
                QHGH = 2.0 * qinxx;
                QHGH = Math.Max(QHGH, 2.0 * qinx);
                QHGH = Math.Max(QHGH, 2.0 * qoutx);

                // Recomputes the previous storage from qoutx on its curve, replacing the sx value
                // passed in.
                stable(ref sx, qoutx, sk, p, tl, ref qlim, nlim, ref LSUG);

                lck = 0;

                while (true)
                {
                    lck++;
                    if (lck > LKOMAX)
                    {
                        System.Console.WriteLine(sb.ToString());
                        //中断（break）した場合
                        return -1;

                    }
                    Q = (QLOW + QHGH) * 0.5;
                    long ml = 0, mm = 0;
                    // Finds the segment of the previous outflow; if outflow exceeds every limit,
                    // ml ends at the last segment.
                    while (ml < nlim - 1)
                    {
                        ml = mm;
                        if (qoutx <= qlim[mm])
                        {
                            break;
                        }
                        mm++;
                    }

                    mq = 0;
                    // The trial's segment is the first index whose limit is at least Q, or nlim −
                    // 1 when Q exceeds every limit.
                    for (long lm = 0; lm < nlim; lm++)
                    {
                        mq = lm;
                        if (Q <= qlim[lm])
                            break;
                    }

                    stable(ref S, Q, sk, p, tl, ref qlim, nlim, ref LSUG);

                    S1 = 0.0;
                    // When the previous and trial outflows fall on different segments, the gap
                    // between the two curves at the boundary flow qlim[min(ml, mq)] is taken off
                    // S. This keeps storage continuous across the change of segment.
                    if (ml != mq)
                    {
                        long n = Math.Min(ml, mq);
                        double s1 = qtos(qlim[n], sk[ml], p[ml], tl);
                        double s2 = qtos(qlim[n], sk[mq], p[mq], tl);

                        S1 = s2 - s1;
                    }

                    S = S - S1;

                    // Continuity over the step, (S − sx)/dtk = (qinx + qinxx)/2 − (qoutx + Q2)/2,
                    // solved for Q2. For example, dtk 1, sx 5, S 3, inflows 10 and 20 and qoutx 8
                    // give Q2 = 4 + 22 = 26.
                    Q2 = 2.0 * (-S + sx) / dtk + qinxx + qinx - qoutx;
                    sb.Append(String.Format("lck={0,5}, qinx={1:f10}, qinxx={2:f10}, qoutx={3:f10}, q2d={4:f10}, sx={5:f10}, s2={6:f10}, q1={7:f10}, q2={8:f10}, q3={9:f10}", lck, qinx, qinxx, qoutx, Q2, sx, S, QLOW, Q, QHGH) + "\n");
                    // The clamp comes after logging, so the log shows the raw value.
                    Q2 = Math.Max(Q2, 0.0);

                    if (Math.Abs(Q2 - Q) <= DELQ)
                    {
                        break;
                    }

                    // Q2 above Q means the trial is too small, so the lower bound rises; with Q2
                    // 26 against Q 20, the next trial is 30.
                    if (Q2 <= Q)
                    {
                        QHGH = Q;
                    }
                    else
                    {
                        QLOW = Q;
                    }

                }

            }
            else
            {
                // For each segment, ak is the outflow beyond which storage is held at al, and e is
                // the inflow below which outflow follows inflow.
                for (l = 0; l < sk.GetLength(0); l++)
                {
                    e[l] = 0;

                    if (p[l] > 0.99999 && p[l] < 1.00001)
                    {
                        ak[l] = 999999.9;
                        e[l] = 0.0;
                    }
                    else if (p[l] > 1.00001)
                    {
                        // For p above 1, e = (tl/k)^(1/(p−1)) is where k·Q^p − tl·Q crosses zero;
                        // for example, k 10, p 2 and tl 5 give e 0.5.
                        ak[l] = 999999.9;
                        e[l] = Math.Pow(tl / sk[l], 1.0f / (p[l] - 1.0f));
                    }
                    else
                    {
                        // For p below 1, ak = (tl/(k·p))^(1/(p−1)) is where the slope k·p·Q^(p−1)
                        // − tl of the curve is zero; for example, k 10, p 0.5 and tl 1 give ak 25.
                        ak[l] = Math.Pow(tl / (sk[l] * p[l]), 1.0f / (p[l] - 1.0f));
                        e[l] = 0.0;
                    }

                    // Storage at ak on the segment's curve; continuing the example, 10·√25 − 25 =
                    // 25.
                    al[l] = sk[l] * Math.Pow(ak[l], p[l]) - tl * ak[l];
                }

                //***** 解析と互換する場合の箇所の復活 *****
                QLOW = 0.0;

                QHGH = 2.0 * qinxx;
                QHGH = Math.Max(QHGH, 2.0 * qinx);
                QHGH = Math.Max(QHGH, 2.0 * qoutx);

                stable(ref sx, qoutx, sk, p, tl, ref qlim, nlim, ref LSUG);

                long kk, l1;
                kk = 0;
                l1 = 0;
                // Same segment search as in the bisection loop, used here to cap the previous
                // storage at al when qoutx lies past that segment's ak.
                while (kk < nlim - 1)
                {
                    kk = l1;
                    if (qoutx <= qlim[l1])
                    {
                        break;
                    }
                    l1++;
                }
                if (qoutx > ak[kk])
                {
                    sx = al[kk];
                }

                lck = 0;



                while (true)
                {
                    lck++;
                    if (lck > LKOMAX)
                    {
                        System.Console.WriteLine(sb.ToString());
                        //中断（break）した場合
                        return -1;
                    }
                    Q = (QLOW + QHGH) * 0.5;
                    long ml = 0, mm = 0;
                    while (ml < nlim - 1)
                    {
                        ml = mm;
                        if (qoutx <= qlim[mm])
                        {
                            break;
                        }
                        mm++;
                    }

                    mq = 0;
                    for (long lm = 0; lm < nlim; lm++)
                    {
                        mq = lm;
                        if (Q <= qlim[lm])
                            break;
                    }

                    // With p near 1 and k below tl, the curve (k − tl)·Q is negative for any
                    // positive Q, so the implied outflow is set to the inflow.
                    if (p[mq] > 0.99999 && p[mq] < 1.00001 && sk[mq] < tl)
                    {
                        Q2 = qinxx;
                    }
                    else
                    {
                        stable(ref S, Q, sk, p, tl, ref qlim, nlim, ref LSUG);

                        if (Q > ak[mq])
                        {
                            S = al[mq];
                        }

                        S1 = 0.0;

                        if (ml != mq)
                        {
                            long n = Math.Min(ml, mq);
                            double s1 = qtos(qlim[n], sk[ml], p[ml], tl);
                            

                            // The boundary storages use the same al cap as S, so the gap is
                            // measured on the capped curves.
                            if (qlim[n] > ak[ml])
                            {
                                s1 = al[ml];
                            }

                            double s2 = qtos(qlim[n], sk[mq], p[mq], tl);
                            if (qlim[n] > ak[mq])
                            {
                                s2 = al[mq];
                            }


                            S1 = s2 - s1;
                        }

                        S = S - S1;
                        Q2 = 2.0 * (-S + sx) / dtk + qinxx + qinx - qoutx;
                    }

                    // Below the segment's zero-storage inflow e, outflow follows inflow; e is
                    // nonzero only for p above 1.
                    if (qinxx < e[mq])
                    {
                        Q2 = qinxx;
                    }

                    sb.Append(String.Format("lck={0,5}, qinx={1:f10}, qinxx={2:f10}, qoutx={3:f10}, q2d={4:f10}, sx={5:f10}, s2={6:f10}, q1={7:f10}, q2={8:f10}, q3={9:f10}", lck, qinx, qinxx, qoutx, Q2, sx, S, QLOW, Q, QHGH) + "\n");
                    Q2 = Math.Max(Q2, 0.0);

                    if (Math.Abs(Q2 - Q) <= DELQ)
                    {
                        break;
                    }

                    if (Q2 <= Q)
                    {
                        QHGH = Q;
                    }
                    else
                    {
                        QLOW = Q;
                    }

                }
            }

            // The final outflow is the mean of the last trial and its implied outflow, which
            // replaces the Q stored just above. sxx keeps the storage of the last trial Q.
            qoutxx = Q;
            sxx = S;

            
            qoutxx = (Q + Q2) * 0.5;
            // The tl > 0 test matters because ak holds zeros in the other branch. Past the cap
            // flow, the outflow becomes the inflow.
            if (tl > 0 && qoutxx > ak[mq])
            {
                qoutxx = qinxx;
                sx = al[mq];
            }
            

            return 0;
        }//non-linear storage function


        /// <summary>
        /// Picks the first segment whose limit is at least q (the last one when q exceeds every
        /// limit, the first when nl is 0) and sets s from qtos. lsug becomes 1 when that segment's
        /// p is not positive.
        /// </summary>
        private void stable(ref double s,double q,double[] sk,double[] p,double tl,ref double[] ql,long nl,ref long lsug)
        {
            long i;

            long ql2;

            ql2=0;

            for (i = 0; i < nl; i++)
            {
                ql2 = i;
                if (q <= ql[i])
                {
                    break;
                }
            }

            s=qtos(q,sk[ql2],p[ql2],tl);

            if(p[ql2]<=0)
            {
                lsug=1;
            }else{
                lsug=0;
            }

        }//private void stsble(Double s,Double q,Double[] sk,Double[] p,Double tl,Double[] ql,long nl,long lsug){

        /// <summary>
        /// Storage for discharge q on one segment is k·q^p − tl·q, and zero for q ≤ 0; for example,
        /// q 4, k 10, p 0.5 and tl 1 give 16.
        /// </summary>
        private double qtos(double q,double ssk,double pp,double tl){
            /* c   C
             * c
             * C   CALCULATE STROEGE(S) EQUALS Q(DISCHARGE) FUNCTION */
            double se;
            if (q > 0)
            {
                se = ssk * Math.Pow(q, pp) - tl * q;
            }
            else
            {
                se = 0;
            }

            return se;
        }
    }

}//namespace jp.or.talnonix.StorageFunctionRiver {
