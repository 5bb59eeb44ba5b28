using System;
using static lorvenor.asi;

internal partial class asi_valvehydr : lorvenor.asi.asiobj
{
    void runvalve6con___(int iEllapsed,             // in    - msec sim loop
        ref double[] matrixin,          // in    - matrix in
        ref double[] matrixout,         // out   - matrix out
        ref int[] matrixwrite,           // out   - used for output matrix, 1=write,2=potential write,3=keep

        int valve)
    {
        switch(valve)
        {
            // TOUT FERME
            case 0:
				matrixwrite[0]=(int)3;
				matrixwrite[1]=(int)3;
				matrixwrite[2]=(int)3;
				matrixwrite[4]=(int)3;
				matrixwrite[5]=(int)3;
				matrixwrite[6]=(int)3;
				break;

            // 2-1 = 3
            case 1:
				matrixout[0]=(double)3;
				matrixwrite[0]=(int)2;

				matrixout[1]=(double)4;
				matrixwrite[1]=(int)2;

				matrixout[2]=(double)5;
				matrixwrite[2]=(int)2;
				break;
            // 2-3 = 4
            case 2:
				matrixout[0]=(double)3;
				matrixwrite[0]=(int)2;

				matrixwrite[1]=(int)3;
				matrixwrite[4]=(int)3;

				matrixout[2]=(double)5;
				matrixwrite[2]=(int)2;
				break;
            // 1-4 = 5
            case 3:
				matrixout[1]=(double)4;
				matrixwrite[1]=(int)2;

				matrixwrite[0]=(int)3;
				matrixwrite[2]=(int)3;
				matrixwrite[4]=(int)3;
				matrixwrite[6]=(int)3;
				break;
            // 3-1 = 5 seulement
            case 4:
				matrixout[0]=(double)5;
				matrixwrite[0]=(int)2;

				matrixout[2]=(double)3;
				matrixwrite[2]=(int)2;

				matrixwrite[1]=(int)3;
				matrixwrite[4]=(int)3;
				break;
            // 1-3 = 5 seulement
            case 5:
				matrixout[1]=(double)4;
				matrixwrite[1]=(int)2;

				matrixout[0]=(double)5;
				matrixwrite[0]=(int)2;

				matrixwrite[2]=(int)3;
				matrixwrite[3]=(int)3;
				break;
            // 2-1-3 = 5 seul
            case 6:
				matrixout[1]=(double)4;
				matrixwrite[1]=(int)2;

				matrixout[2]=(double)5;
				matrixwrite[2]=(int)2;

				matrixwrite[0]=(int)3;
				matrixwrite[3]=(int)3;
				break;
            // 2-3-1 = 5 seul
            case 7:
				matrixout[0]=(double)5;
				matrixwrite[0]=(int)2;

				matrixout[2]=(double)5;
				matrixwrite[2]=(int)2;

				matrixout[1]=(double)4;
				matrixwrite[1]=(int)2;

				matrixwrite[3]=(int)3;
				break;
        }
    }
    
    
    void runvalve5con___(int iEllapsed,             // in    - msec sim loop
        ref double[] matrixin,          // in    - matrix in
        ref double[] matrixout,         // out   - matrix out
        ref int[] matrixwrite,           // out   - used for output matrix, 1=write,2=potential write

        int valve)
    {   
		

        switch(valve)
        {
            // TOUT FERME
            case 0:
				matrixwrite[0]=(int)3;
				matrixwrite[1]=(int)3;
				matrixwrite[2]=(int)3;
				matrixwrite[4]=(int)3;
				matrixwrite[5]=(int)3;
                break;

            // 2-1 R = 3
            case 1:
            case 7:
				matrixwrite[2]=(int)3;

				matrixout[0]=(double)3;
				matrixwrite[0]=(int)2;

				matrixout[1]=(double)4;
				matrixwrite[1]=(int)2;
                break;
            // 2-3 = 4
            case 2:
            case 8:
				matrixwrite[4]=(int)3;

				matrixout[0]=(double)2;
				matrixwrite[0]=(int)2;

				matrixout[1]=(double)3;
				matrixwrite[1]=(int)2;

                break;
            // 1-4 = 5
            case 3:
            case 9:
            case 10:
				matrixwrite[3]=(int)3;

				matrixout[0]=(double)2;
				matrixwrite[0]=(int)2;

				matrixout[1]=(double)4;
				matrixwrite[1]=(int)2;

                break;
            // 3-1&3 = 5 
            case 4:
				matrixout[0]=(double)1;
				matrixwrite[0]=(int)2;

				matrixout[2]=(double)3;
				matrixwrite[2]=(int)2;

				matrixout[3]=(double)4;
				matrixwrite[3]=(int)2;

                break;
            // 1&2-3
            case 5:
				matrixout[0]=(double)1;
				matrixwrite[0]=(int)2;

				matrixout[1]=(double)2;
				matrixwrite[1]=(int)2;

				matrixout[2]=(double)3;
				matrixwrite[2]=(int)2;

				matrixout[3]=(double)4;
				matrixwrite[3]=(int)2;
				
				matrixout[4]=(double)5;
				matrixwrite[4]=(int)2;
                break;
            // 2-1-3 = 
            case 6:
				matrixwrite[2]=(int)3;
				matrixwrite[4]=(int)3;
				
				matrixout[0]=(double)1;
				matrixwrite[0]=(int)2;

				matrixout[1]=(double)3;
				matrixwrite[1]=(int)2;
                break;
        }
    }

    private void addgroup(int m1,int m2)
    {
        for(int i=0;i<ngroup;i++)
        {
            int f1=0,f2=0;
            int p1=-1,p2=-1;
            for(int j=0;j<lgroup[i];j++)
            {
                if(group[i,j]==m1){f1=1;p1=j;}
                if(group[i,j]==m2){f2=1;p2=j;}
            }
            if(f1!=0 || f2!=0)
            {
                if(f1!=0 && f2!=0)
                {
                    // same group
                    if(p1>=0 && p2>=0)
                        return;
                    // merge 2 group
                    for(int j=0;j<lgroup[p2];j++)
                    {
                        group[p1,lgroup[p1]]=(decimal)group[p2,j];
                        lgroup[p1]++;
                    }
                    lgroup[p2]=0;
                }
                else if(f1==0)
                {
                    group[i,lgroup[i]]=m1;
                    lgroup[i]++;
                }
                
                else if(f2==0)
                {
                    group[i,lgroup[i]]=m2;
                    lgroup[i]++;
                }
                return;
            }
        }
        lgroup[ngroup]=2;
        group[ngroup,0]=m1;
        group[ngroup,1]=m2;
        ngroup++;
    }

    uint npos()
    {
		uint nbp=0;
		switch (D.model___)
		{
			// COLLECTEUR WES 2VOIES
			case 2:
				nbp=2;
				break;
			// COLLECTEUR WES 3 VOIES x1 - avec alert
			case 0:
				nbp=2;
				break;
			// COLLECTEUR WES 3 VOIES x2
			case 1:
				nbp=3;
				break;
			// COLLECTEUR THURST REVERSER (2 ?VOIES ?)
			case 3:
				nbp=2;
				break;
			// COLLECTEUR WES 4 VOIES x1
			case 4:
				nbp=3;
				break;
			// COLLECTEUR BLOCAGE TRAIN (3 ?VOIES ?) UNUSED
			case 5:
				nbp=2;
				break;
			// COLLECTEUR WES 6 VOIES x1
			case 6:
				nbp=3;
				break;
			// 4 VOIES x1 - alert (unused)
			case 7:
				nbp=3;
				break;
			// COLLECTEUR WES 6 VOIES x3
			case 8:
				nbp=4;
				break;
		}
		return nbp;
    }

    void composepropmat(float prop,
        ref double[] matrixin,          // in    - matrix in

        ref double[] matrixout1,         // out   - matrix out 1
        ref int[] matrixwrite1,           // out   - used for output matrix, 
        
        ref double[] matrixout2,         // out   - matrix out 2
        ref int[] matrixwrite2,           // out   - used for output matrix

        ref double[] matrixout,         // out   - matrix out final
        ref int[] matrixwrite           // out   - used for output matrix

        )
    {
        uint m=0;
		uint nbp=0;
		switch (D.model___)
		{
			// COLLECTEUR WES 2VOIES
			case 2:
				nbp=2;
				break;
			// COLLECTEUR WES 3 VOIES x1 - avec alert
			case 0:
				nbp=3;
				break;
			// COLLECTEUR WES 3 VOIES x2
			case 1:
				nbp=3;
				break;
			// COLLECTEUR THURST REVERSER (2 ?VOIES ?)
			case 3:
				nbp=4;
				break;
			// COLLECTEUR WES 4 VOIES x1
			case 4:
				nbp=4;
				break;
			// COLLECTEUR BLOCAGE TRAIN (3 ?VOIES ?) UNUSED
			case 5:
				nbp=5;
				break;
			// COLLECTEUR WES 6 VOIES x1
			case 6:
				nbp=5;
				break;
			// 4 VOIES x1 - alert (unused)
			case 7:
				nbp=6;
				break;
			// COLLECTEUR WES 6 VOIES x3
			case 8:
				nbp=5;
				break;
		}

        // 'SPLIT' INTERFACE

        // FIRST DETECT SHARED BUS
        ngroup=0;
        for(m=0;m<nbp;m++)
        {
            if(matrixwrite1[m]==2)
            {
                matrixwrite1[m]=1;
                uint v1=(uint)(matrixout1[m]);
                addgroup((int)m,(int)v1);
            }
        }

        // calc avg pressure
        for(m=0;m<ngroup;m++)
        {
            uint m2=0;
            double v1=0;
            for(m2=0;m2<lgroup[m];m2++)
            {
                v1+=matrixin[(int)group[m,m2]];
            }
            v1=(double)(v1/lgroup[m]);
            for(m2=0;m2<lgroup[m];m2++)
            {
                matrixout1[(int)group[m,m2]]=v1;
            }
        }

        ngroup=0;
        for(m=0;m<nbp;m++)
        {
            if(matrixwrite2[m]==2)
            {
                matrixwrite2[m]=1;
                uint v2=(uint)(matrixout2[m]);
                addgroup((int)m,(int)v2);
            }
        }

        // calc avg pressure
        for(m=0;m<ngroup;m++)
        {
            uint m2=0;
            double v1=0;
            for(m2=0;m2<lgroup[m];m2++)
            {
                v1+=matrixin[(int)group[m,m2]];
            }
            v1=(double)(v1/lgroup[m]);
            for(m2=0;m2<lgroup[m];m2++)
            {
                matrixout2[(int)group[m,m2]]=v1;
            }
        }

        // recopy potential write using matrixin
        for(m=0;m<nbp;m++)
        {
            if(matrixwrite1[m]==3)
            {
                matrixwrite1[m]=1;
                matrixout1[m]=matrixin[m];
            }
        }
        for(m=0;m<nbp;m++)
        {
            if(matrixwrite2[m]==3)
            {
                matrixwrite2[m]=1;
                matrixout2[m]=matrixin[m];
            }
        }

        // compose
        for(m=0;m<nbp;m++)
        {
            double v3=matrixout1[m]*(1-prop)+matrixout2[m]*prop;
            matrixout[m]=v3;
            matrixwrite[m]=1;	// full write here
        }
    }


    public override void run___(int iEllapsed,             // in    - msec sim loop
        ref double[] matrixin,          // in    - matrix in
        ref double[] matrixout,         // out   - matrix out
        ref int[] matrixwrite           // out   - used for output matrix, 1=write,2=potential write
        )
    {
        if(D.proportionnal___==1)
        {

            double []matrixout1=new double[32];
            double []matrixout2=new double[32];
            int[] matrixwrite1=new int[32];
            int[] matrixwrite2=new int[32];
            int forcemode1=0,forcemode2=0,forcemodeb1=0,forcemodeb2=0;
            double v1=0,v2=0,v3=0,v4=0;
            uint nbp=0;

            nbp=npos();

            

            // GET ACTUAL POSITION COMMAND
            if(D.petat___<-1)
                D.petat___=-1;
            if(D.petat___>1)
                D.petat___=1;

            // valve 1
            if(D.drive1___==3)
            {
                forcemode1=1; // force mode
                v1=matrixin[D.eleccmdpos1___];
            }

            // valve 2
            if(D.drive2___==3)
            {
                forcemode2=1; // force mode
                v3=matrixin[D.eleccmdpos2___];
            }

            // valve b1
            if(D.driveb1___==3)
            {
                forcemodeb1=1; // force mode
                v2=matrixin[D.eleccmdposb1___];
            }

            // valve b2
            if(D.driveb2___==3)
            {
                forcemodeb2=1; // force mode
                v4=matrixin[D.eleccmdposb2___];
            }

            // one side heat order
            if(forcemode1==0 && forcemodeb1==0)
            {
                // choose max (only negative modeb orders are taken into account)
                double mv=0;
                if(forcemode2!=0 || forcemodeb2!=0)
                {
                    // pos is 0, then max important value
                    if(nbp==2)
                    {
                        mv=Math.Max(v3,v4);
                        if(mv<0)mv=0;
                        if(mv>10)mv=10;
                        D.petat___=(float)(1f-mv/10f);
                    }
                    else
                    {
                        if(v3>=0 && v4>=0)mv=Math.Max(v3,v4);
                        if(v3<=0 && v4<=0)mv=Math.Min(v3,v4);
                        if(mv<-10)mv=-10;
                        if(mv>10)mv=10;
                        D.petat___=(float)(-(mv/10f));
                    }
                }
            }
            else
            {
                // other side heat order
                if(forcemode2==0 && forcemodeb2==0)
                {
                    // choose max (only negative modeb orders are taken into account)
                    double mv=0;
                    if(forcemode1!=0 || forcemodeb1!=0)
                    {
                        // pos is 0, then max important value
                        if(nbp==2)
                        {
                            mv=Math.Max(v1,v2);
                            if(mv<0)mv=0;
                            if(mv>10)mv=10;
                            D.petat___=(float)(mv/10f);
                        }
                        else
                        {
                            if(v1>=0 && v2>=0)mv=Math.Max(v1,v2);
                            if(v1<=0 && v2<=0)mv=Math.Min(v1,v2);
                            if(mv<-10)mv=-10;
                            if(mv>10)mv=10;
                            D.petat___=(float)(mv/10f);
                        }
                    }
                }
                else
                {
                    v1=Math.Max(v1,v2); // side1 (v1,v2) mode feu positif
                    v3=Math.Max(v3,v4);// side2 (v3,v4) mode feu positif
                    if(v1<0)v1=0;
                    if(v1>10)v1=10;
                    if(v3<0)v3=0;
                    if(v3>10)v3=10;

                    if(v1==0)
                        D.petat___=(float)(-(v3/10f));
                    else if(v3==0)
                        D.petat___=(float)(v1/10f);
                    else
                    {
                        v4=v1-v3;
                        D.petat___=(float)(v4/10f);
                    }
                    if(nbp==2 && D.petat___<0)
                        D.petat___=0;
                }
            }

            if(nbp==3)
            {
                if(D.petat___>0 && D.petat___<0.05)
                    D.petat___=0;
                if(D.petat___<0 && D.petat___>-0.05)
                    D.petat___=0;

                if(D.petat___<0)
                {
                    D.etat___=0;

                    if(D.petat___==-1)
                    {
                        run(iEllapsed,
                            ref matrixin,          // in    - matrix in
                            ref matrixout,         // out   - matrix out
                            ref matrixwrite );           // out   - used for output matrix, 1=write,2=potential write
                    }
                    else
                    {
                        run(iEllapsed,
                            ref matrixin,          // in    - matrix in
                            ref matrixout1,         // out   - matrix out
                            ref matrixwrite1 );           // out   - used for output matrix, 1=write,2=potential write

                        D.etat___=2;
                        run(iEllapsed,
                            ref matrixin,          // in    - matrix in
                            ref matrixout2,         // out   - matrix out
                            ref matrixwrite2 );           // out   - used for output matrix, 1=write,2=potential write

                        // do both
                        composepropmat(1+D.petat___,   // in
    
            // in    - matrix in
                        ref matrixin,
    
                        // out   - used for output matrix, 1=write,2=potential write
                        ref matrixout1,         // out 1
                        ref matrixwrite1,           // out 1
                        
                        // out   - used for output matrix
                        ref matrixout2,         // out 2
                        ref matrixwrite2,           // out 2

                        // out final   - used for output matrix
                        ref matrixout,         // out final 
                        ref matrixwrite           // out final - used for output matrix

                        );

                    }
                }
                else
                {
                    D.etat___=2;
                    if(D.petat___==0)
                    {
                        run(iEllapsed,
                            ref matrixin,          // in    - matrix in
                            ref matrixout,         // out   - matrix out
                            ref matrixwrite );           // out   - used for output matrix, 1=write,2=potential write
                    }
                    else
                    {
                        run(iEllapsed,
                            ref matrixin,          // in    - matrix in
                            ref matrixout1,         // out   - matrix out
                            ref matrixwrite1 );           // out   - used for output matrix, 1=write,2= potential write

                        D.etat___=1;
                        run(iEllapsed,
                            ref matrixin,          // in    - matrix in
                            ref matrixout2,         // out   - matrix out
                            ref matrixwrite2 );           // out   - used for output matrix, 1=write,2= potential write

                        // do both
                        composepropmat(D.petat___,   // in
    
            // in    - matrix in
                        ref matrixin,
    
                        // out   - used for output matrix, 1=write,2=potential write
                        ref matrixout1,         // out 1
                        ref matrixwrite1,           // out 1
                        
                        // out   - used for output matrix
                        ref matrixout2,         // out 2
                        ref matrixwrite2,           // out 2

                        // out final   - used for output matrix
                        ref matrixout,         // out final 
                        ref matrixwrite           // out final - used for output matrix

                        );
                    }
                }

                if(D.drive1___==1 || D.driveb1___==1)
                {
                    if(D.petat___<0) D.petat___+=0.01f;
                }
                if(D.drive2___==1 || D.driveb2___==1)
                {
                    if(D.petat___>0)
                    {
                        D.petat___-=0.01f;
                    }
                }
            }
            else
            {
                D.etat___=0;
                if(D.petat___==0)
                {
                    run(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite);
                }
                else if(D.petat___==1)
                {
                    D.etat___=1;
                    run(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite);
                }
                else if(D.model___==2 || D.model___==3)
                {
                    run(iEllapsed, ref matrixin, ref matrixout, ref matrixwrite);
                }
                else
                {
                    run(iEllapsed, ref matrixin, ref matrixout1, ref matrixwrite1);

                    D.etat___=1;
                    run(iEllapsed, ref matrixin, ref matrixout2, ref matrixwrite2);

                    // do both
                    composepropmat(D.petat___, ref matrixin,
                        ref matrixout1, ref matrixwrite1,
                        ref matrixout2, ref matrixwrite2,
                        ref matrixout, ref matrixwrite);
                }

                if(D.drive1___==1 || D.driveb1___==1)
                {
                    if(D.petat___<1) D.petat___+=0.01f;
                    else D.petat___=1;
                }
                if(D.drive2___==1 || D.driveb2___==1)
                {
                    if(D.petat___>0)
                    {
                        D.petat___-=0.01f;
                    }
                    else
                        D.petat___=0;
                }
            }

        }
        else
        
        // INIT TO STANDARD
        run( iEllapsed,     // in    - msec sim loop
        ref matrixin,          // in    - matrix in
        ref matrixout,         // out   - matrix out
        ref matrixwrite           // out   - used for output matrix, 1=write,2=potential write
        );

       if(D.etat___ != D.lastetat___)
        {
            D.lastetat___=D.etat___;
            setydynmodified();			// special for pack/unpack optim
        }
        
        // UPDATE DATA TYPE 0 COORDINATES
        if((_lastetat != D.etat___) || (_lastpetat != D.petat___ ))
        {
            // redraw needed (current color to updatedyns)
            D.pleaseredraw___|=15;	// all layers dyn updated
            _lastetat=D.etat___;
            _lastpetat=D.petat___;
        }


    }
}
