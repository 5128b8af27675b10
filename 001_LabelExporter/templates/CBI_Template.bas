1000 ' Main part: reads the merge data of each label into mergeData$() and prints it with GOSUB 6000.
1010 DIM mergeData$(99)
1020 OPEN "PRN:" FOR OUTPUT AS #1
1030 IF maxMergeIndex=0 THEN GOSUB 6000: GOTO 1200
1040 IF operationMode=0 THEN OPEN inputDevice3$ FOR INPUT AS #3 ELSE OPEN dataDrive$&dataFile$ FOR INPUT AS #3
1050 WHILE NOT EOF(3)
1060 FOR i=1 TO maxMergeIndex
1070 INPUT #3, mergeData$(i)
1080 NEXT i
1090 GOSUB 6000
1100 WEND
1110 CLOSE #3
1200 CLOSE #1
1210 END
